#pragma warning disable 1591

namespace FennoNia.Views {
    
    
    /// <summary>
    /// TheftDeterrencePinInputWindow
    /// </summary>
    public partial class TheftDeterrencePinInputWindow : System.Windows.Window, System.Windows.Markup.IComponentConnector {
        
        #pragma warning disable 649
        internal FennoNia.Views.TheftDeterrencePinInputWindow TheftDeterrencePinInputMain;
        
        #line default
        #line hidden
        
        #line 30 "..\..\..\..\..\Views\TheftDeterrencePinInputWindow.xaml"
        internal System.Windows.Controls.PasswordBox PasswordBoxPin;
        
        #line default
        #line hidden
        
        
        #line 42 "..\..\..\..\..\Views\TheftDeterrencePinInputWindow.xaml"
        internal System.Windows.Controls.TextBox VisiblePasswordBoxPin;
        
        #line default
        #line hidden
        
        
        #line 51 "..\..\..\..\..\Views\TheftDeterrencePinInputWindow.xaml"
        internal System.Windows.Controls.Button OKButton;
        
        #line default
        #line hidden
        #pragma warning restore 649
        
        private bool _contentLoaded;
        
        /// <summary>
        /// InitializeComponent
        /// </summary>
        [global::System.Diagnostics.DebuggerNonUserCodeAttribute()]
        [global::System.CodeDom.Compiler.GeneratedCodeAttribute("PresentationBuildTasks", "7.0.5.0")]
        public void InitializeComponent() {
            if (_contentLoaded) {
                return;
            }
            _contentLoaded = true;
            System.Uri resourceLocater = new System.Uri("/FennoNia;V1.2.21.0;component/views/theftdeterrencepininputwindow.xa" +
                    "ml", System.UriKind.Relative);
            
            #line 1 "..\..\..\..\..\Views\TheftDeterrencePinInputWindow.xaml"
            System.Windows.Application.LoadComponent(this, resourceLocater);
            
            #line default
            #line hidden
        }
        
        [global::System.Diagnostics.DebuggerNonUserCodeAttribute()]
        [global::System.CodeDom.Compiler.GeneratedCodeAttribute("PresentationBuildTasks", "7.0.5.0")]
        [global::System.ComponentModel.EditorBrowsableAttribute(global::System.ComponentModel.EditorBrowsableState.Never)]
        void System.Windows.Markup.IComponentConnector.Connect(int connectionId, object target) {
            switch (connectionId)
            {
            case 1:
            this.TheftDeterrencePinInputMain = ((FennoNia.Views.TheftDeterrencePinInputWindow)(target));
            return;
            case 2:
            this.PasswordBoxPin = ((System.Windows.Controls.PasswordBox)(target));
            
            #line 30 "..\..\..\..\..\Views\TheftDeterrencePinInputWindow.xaml"
            this.PasswordBoxPin.PreviewTextInput += new System.Windows.Input.TextCompositionEventHandler(this.PasswordBoxPin_PreviewTextInput);
            
            #line default
            #line hidden
            return;
            case 3:
            this.VisiblePasswordBoxPin = ((System.Windows.Controls.TextBox)(target));
            
            #line 42 "..\..\..\..\..\Views\TheftDeterrencePinInputWindow.xaml"
            this.VisiblePasswordBoxPin.PreviewTextInput += new System.Windows.Input.TextCompositionEventHandler(this.PasswordBoxPin_PreviewTextInput);
            
            #line default
            #line hidden
            return;
            case 4:
            this.OKButton = ((System.Windows.Controls.Button)(target));
            return;
            }
            this._contentLoaded = true;
        }
    }
}

#pragma warning restore 1591
