/*
 * Looks up the single panel control, vpanle, by name and casts the form's Action to
 * AppCenterAction. The cast throws if Action is of any other type.
 */
namespace IndustryTradeClient.SystemInfo.SubPage {
    using Galbenia.Windows.Controls;
    using System;
    
    
    public class AppCenterForm : Form {
        
        internal VPanel vpanle;
        
        [System.Diagnostics.DebuggerNonUserCodeAttribute()]
        protected override void InitializeAction() {
            this.vpanle = base.GetControl<VPanel>("vpanle");
            AppCenterAction form = ((AppCenterAction)(this.Action));
        }
    }
}
