#pragma warning disable 1591

namespace FennoNia.Views {
    
    
    /// <summary>
    /// SettingModePinSettingWindow
    /// </summary>
    public partial class SettingModePinSettingWindow : System.Windows.Window, System.Windows.Markup.IComponentConnector {
        
        #pragma warning disable 649
        internal FennoNia.Views.SettingModePinSettingWindow SettingModePinSettingMain;
        
        #line default
        #line hidden
        
        #line 36 "..\..\..\..\..\Views\SettingModePinSettingWindow.xaml"
        internal System.Windows.Controls.PasswordBox NowPasswordBoxPin;
        
        #line default
        #line hidden
        
        
        #line 48 "..\..\..\..\..\Views\SettingModePinSettingWindow.xaml"
        internal System.Windows.Controls.TextBox NowVisiblePasswordBoxPin;
        
        #line default
        #line hidden
        
        
        #line 60 "..\..\..\..\..\Views\SettingModePinSettingWindow.xaml"
        internal System.Windows.Controls.PasswordBox NewPasswordBoxPin;
        
        #line default
        #line hidden
        
        
        #line 71 "..\..\..\..\..\Views\SettingModePinSettingWindow.xaml"
        internal System.Windows.Controls.TextBox NewVisiblePasswordBoxPin;
        
        #line default
        #line hidden
        
        
        #line 78 "..\..\..\..\..\Views\SettingModePinSettingWindow.xaml"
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
            System.Uri resourceLocater = new System.Uri("/FennoNia;V1.2.21.0;component/views/settingmodepinsettingwindow.xaml", System.UriKind.Relative);
            
            #line 1 "..\..\..\..\..\Views\SettingModePinSettingWindow.xaml"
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
            this.SettingModePinSettingMain = ((FennoNia.Views.SettingModePinSettingWindow)(target));
            return;
            case 2:
            this.NowPasswordBoxPin = ((System.Windows.Controls.PasswordBox)(target));
            
            #line 36 "..\..\..\..\..\Views\SettingModePinSettingWindow.xaml"
            this.NowPasswordBoxPin.PreviewTextInput += new System.Windows.Input.TextCompositionEventHandler(this.PasswordBoxPin_PreviewTextInput);
            
            #line default
            #line hidden
            return;
            case 3:
            this.NowVisiblePasswordBoxPin = ((System.Windows.Controls.TextBox)(target));
            
            #line 48 "..\..\..\..\..\Views\SettingModePinSettingWindow.xaml"
            this.NowVisiblePasswordBoxPin.PreviewTextInput += new System.Windows.Input.TextCompositionEventHandler(this.PasswordBoxPin_PreviewTextInput);
            
            #line default
            #line hidden
            return;
            case 4:
            this.NewPasswordBoxPin = ((System.Windows.Controls.PasswordBox)(target));
            
            #line 60 "..\..\..\..\..\Views\SettingModePinSettingWindow.xaml"
            this.NewPasswordBoxPin.PreviewTextInput += new System.Windows.Input.TextCompositionEventHandler(this.PasswordBoxPin_PreviewTextInput);
            
            #line default
            #line hidden
            return;
            case 5:
            this.NewVisiblePasswordBoxPin = ((System.Windows.Controls.TextBox)(target));
            
            #line 71 "..\..\..\..\..\Views\SettingModePinSettingWindow.xaml"
            this.NewVisiblePasswordBoxPin.PreviewTextInput += new System.Windows.Input.TextCompositionEventHandler(this.PasswordBoxPin_PreviewTextInput);
            
            #line default
            #line hidden
            return;
            case 6:
            this.OKButton = ((System.Windows.Controls.Button)(target));
            return;
            }
            this._contentLoaded = true;
        }
    }
}

#pragma warning restore 1591
