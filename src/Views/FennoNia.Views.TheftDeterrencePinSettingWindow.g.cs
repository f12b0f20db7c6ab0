#pragma warning disable 1591

namespace FennoNia.Views {
    
    
    /// <summary>
    /// TheftDeterrencePinSettingWindow
    /// </summary>
    public partial class TheftDeterrencePinSettingWindow : System.Windows.Window, System.Windows.Markup.IComponentConnector {
        
        #pragma warning disable 649
        internal FennoNia.Views.TheftDeterrencePinSettingWindow TheftDeterrencePinSettingMain;
        
        #line default
        #line hidden
        
        #line 81 "..\..\..\..\..\Views\TheftDeterrencePinSettingWindow.xaml"
        internal System.Windows.Controls.Image ToolUseImage;
        
        #line default
        #line hidden
        
        
        #line 90 "..\..\..\..\..\Views\TheftDeterrencePinSettingWindow.xaml"
        internal System.Windows.Controls.Image BatteryUseImage;
        
        #line default
        #line hidden
        
        
        #line 115 "..\..\..\..\..\Views\TheftDeterrencePinSettingWindow.xaml"
        internal System.Windows.Controls.PasswordBox PasswordBoxPin;
        
        #line default
        #line hidden
        
        
        #line 127 "..\..\..\..\..\Views\TheftDeterrencePinSettingWindow.xaml"
        internal System.Windows.Controls.TextBox VisiblePasswordBoxPin;
        
        #line default
        #line hidden
        
        
        #line 137 "..\..\..\..\..\Views\TheftDeterrencePinSettingWindow.xaml"
        internal System.Windows.Controls.StackPanel TargetDeviceWithoutRadioButton;
        
        #line default
        #line hidden
        
        
        #line 150 "..\..\..\..\..\Views\TheftDeterrencePinSettingWindow.xaml"
        internal System.Windows.Controls.StackPanel TargetDeviceWithRadioButton;
        
        #line default
        #line hidden
        
        
        #line 155 "..\..\..\..\..\Views\TheftDeterrencePinSettingWindow.xaml"
        internal System.Windows.Controls.TextBlock TargetDeviceProductText;
        
        #line default
        #line hidden
        
        
        #line 202 "..\..\..\..\..\Views\TheftDeterrencePinSettingWindow.xaml"
        internal System.Windows.Controls.Grid UseFunctionWithoutVerificationToggleButtonGrid;
        
        #line default
        #line hidden
        
        
        #line 240 "..\..\..\..\..\Views\TheftDeterrencePinSettingWindow.xaml"
        internal System.Windows.Controls.Grid UseFunctionWithoutTimerToggleButtonGrid;
        
        #line default
        #line hidden
        
        
        #line 275 "..\..\..\..\..\Views\TheftDeterrencePinSettingWindow.xaml"
        internal System.Windows.Controls.Grid UseFunctionWithToggleButtonGrid;
        
        #line default
        #line hidden
        
        
        #line 323 "..\..\..\..\..\Views\TheftDeterrencePinSettingWindow.xaml"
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
            System.Uri resourceLocater = new System.Uri("/FennoNia;V1.2.21.0;component/views/theftdeterrencepinsettingwindow.xa" +
                    "ml", System.UriKind.Relative);
            
            #line 1 "..\..\..\..\..\Views\TheftDeterrencePinSettingWindow.xaml"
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
            this.TheftDeterrencePinSettingMain = ((FennoNia.Views.TheftDeterrencePinSettingWindow)(target));
            return;
            case 2:
            this.ToolUseImage = ((System.Windows.Controls.Image)(target));
            return;
            case 3:
            this.BatteryUseImage = ((System.Windows.Controls.Image)(target));
            return;
            case 4:
            this.PasswordBoxPin = ((System.Windows.Controls.PasswordBox)(target));
            
            #line 115 "..\..\..\..\..\Views\TheftDeterrencePinSettingWindow.xaml"
            this.PasswordBoxPin.PreviewTextInput += new System.Windows.Input.TextCompositionEventHandler(this.PasswordBoxPin_PreviewTextInput);
            
            #line default
            #line hidden
            return;
            case 5:
            this.VisiblePasswordBoxPin = ((System.Windows.Controls.TextBox)(target));
            
            #line 127 "..\..\..\..\..\Views\TheftDeterrencePinSettingWindow.xaml"
            this.VisiblePasswordBoxPin.PreviewTextInput += new System.Windows.Input.TextCompositionEventHandler(this.PasswordBoxPin_PreviewTextInput);
            
            #line default
            #line hidden
            return;
            case 6:
            this.TargetDeviceWithoutRadioButton = ((System.Windows.Controls.StackPanel)(target));
            return;
            case 7:
            this.TargetDeviceWithRadioButton = ((System.Windows.Controls.StackPanel)(target));
            return;
            case 8:
            this.TargetDeviceProductText = ((System.Windows.Controls.TextBlock)(target));
            return;
            case 9:
            this.UseFunctionWithoutVerificationToggleButtonGrid = ((System.Windows.Controls.Grid)(target));
            return;
            case 10:
            this.UseFunctionWithoutTimerToggleButtonGrid = ((System.Windows.Controls.Grid)(target));
            return;
            case 11:
            this.UseFunctionWithToggleButtonGrid = ((System.Windows.Controls.Grid)(target));
            return;
            case 12:
            this.OKButton = ((System.Windows.Controls.Button)(target));
            return;
            }
            this._contentLoaded = true;
        }
    }
}

#pragma warning restore 1591
