#pragma warning disable 1591

namespace FennoNia.Views {
    
    
    /// <summary>
    /// WalkThroughWindow
    /// </summary>
    public partial class WalkThroughWindow : System.Windows.Window, System.Windows.Markup.IComponentConnector {
        
        #pragma warning disable 649
        internal FennoNia.Views.WalkThroughWindow WalkThroughMain;
        
        #line default
        #line hidden
        
        #line 21 "..\..\..\..\..\Views\WalkThroughWindow.xaml"
        internal System.Windows.Controls.TextBlock HeaderTitleTextBlock;
        
        #line default
        #line hidden
        
        
        #line 130 "..\..\..\..\..\Views\WalkThroughWindow.xaml"
        internal System.Windows.Controls.TextBlock PageNoTextBlock;
        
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
            System.Uri resourceLocater = new System.Uri("/FennoNia;V1.2.21.0;component/views/walkthroughwindow.xaml", System.UriKind.Relative);
            
            #line 1 "..\..\..\..\..\Views\WalkThroughWindow.xaml"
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
            this.WalkThroughMain = ((FennoNia.Views.WalkThroughWindow)(target));
            return;
            case 2:
            this.HeaderTitleTextBlock = ((System.Windows.Controls.TextBlock)(target));
            return;
            case 3:
            this.PageNoTextBlock = ((System.Windows.Controls.TextBlock)(target));
            return;
            }
            this._contentLoaded = true;
        }
    }
}

#pragma warning restore 1591
