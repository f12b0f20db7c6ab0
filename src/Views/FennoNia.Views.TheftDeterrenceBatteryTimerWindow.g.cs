#pragma warning disable 1591

namespace FennoNia.Views {
    
    
    /// <summary>
    /// TheftDeterrenceBatteryTimerWindow
    /// </summary>
    public partial class TheftDeterrenceBatteryTimerWindow : System.Windows.Window, System.Windows.Markup.IComponentConnector {
        
        #pragma warning disable 649
        internal FennoNia.Views.TheftDeterrenceBatteryTimerWindow TheftDeterrenceBatteryTimerMain;
        
        #line default
        #line hidden
        
        #line 80 "..\..\..\..\..\Views\TheftDeterrenceBatteryTimerWindow.xaml"
        internal System.Windows.Controls.TextBlock UpdatedRemainTimeValue;
        
        #line default
        #line hidden
        
        
        #line 107 "..\..\..\..\..\Views\TheftDeterrenceBatteryTimerWindow.xaml"
        internal System.Windows.Controls.RadioButton TimeSpecifyRadioButton;
        
        #line default
        #line hidden
        
        
        #line 118 "..\..\..\..\..\Views\TheftDeterrenceBatteryTimerWindow.xaml"
        internal System.Windows.Controls.RadioButton DateSpecifyRadioButton;
        
        #line default
        #line hidden
        
        
        #line 131 "..\..\..\..\..\Views\TheftDeterrenceBatteryTimerWindow.xaml"
        internal System.Windows.Controls.StackPanel EndDayAreaTime;
        
        #line default
        #line hidden
        
        
        #line 136 "..\..\..\..\..\Views\TheftDeterrenceBatteryTimerWindow.xaml"
        internal System.Windows.Controls.TextBox TimeTextBox;
        
        #line default
        #line hidden
        
        
        #line 154 "..\..\..\..\..\Views\TheftDeterrenceBatteryTimerWindow.xaml"
        internal System.Windows.Controls.StackPanel EndDayAreaDate;
        
        #line default
        #line hidden
        
        
        #line 157 "..\..\..\..\..\Views\TheftDeterrenceBatteryTimerWindow.xaml"
        internal System.Windows.Controls.DatePicker LimitDatePicker;
        
        #line default
        #line hidden
        
        
        #line 165 "..\..\..\..\..\Views\TheftDeterrenceBatteryTimerWindow.xaml"
        internal System.Windows.Controls.CheckBox TimerCancelCheckBox;
        
        #line default
        #line hidden
        
        
        #line 172 "..\..\..\..\..\Views\TheftDeterrenceBatteryTimerWindow.xaml"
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
            System.Uri resourceLocater = new System.Uri("/FennoNia;V1.2.21.0;component/views/theftdeterrencebatterytimerwindow.xa" +
                    "ml", System.UriKind.Relative);
            
            #line 1 "..\..\..\..\..\Views\TheftDeterrenceBatteryTimerWindow.xaml"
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
            this.TheftDeterrenceBatteryTimerMain = ((FennoNia.Views.TheftDeterrenceBatteryTimerWindow)(target));
            return;
            case 2:
            this.UpdatedRemainTimeValue = ((System.Windows.Controls.TextBlock)(target));
            return;
            case 3:
            this.TimeSpecifyRadioButton = ((System.Windows.Controls.RadioButton)(target));
            return;
            case 4:
            this.DateSpecifyRadioButton = ((System.Windows.Controls.RadioButton)(target));
            return;
            case 5:
            this.EndDayAreaTime = ((System.Windows.Controls.StackPanel)(target));
            return;
            case 6:
            this.TimeTextBox = ((System.Windows.Controls.TextBox)(target));
            return;
            case 7:
            this.EndDayAreaDate = ((System.Windows.Controls.StackPanel)(target));
            return;
            case 8:
            this.LimitDatePicker = ((System.Windows.Controls.DatePicker)(target));
            return;
            case 9:
            this.TimerCancelCheckBox = ((System.Windows.Controls.CheckBox)(target));
            return;
            case 10:
            this.OKButton = ((System.Windows.Controls.Button)(target));
            return;
            }
            this._contentLoaded = true;
        }
    }
}

#pragma warning restore 1591
