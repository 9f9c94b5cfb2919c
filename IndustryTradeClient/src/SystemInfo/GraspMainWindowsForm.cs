/*
 * Shell form that binds a child panel and a child run element by layout name and casts Action to
 * GraspMainWindowsAction, without attaching any event handler.
 */
using System;
using Galbenia.Windows.Controls;

namespace IndustryTradeClient.SystemInfo {
    public class GraspMainWindowsForm : Galbenia.Windows.Controls.Form {
        internal global::Galbenia.Windows.Controls.HPanel childPanel;
        internal global::Galbenia.Windows.Controls.Run childRun;

        public GraspMainWindowsForm() {

        }

        [global::System.Diagnostics.DebuggerNonUserCodeAttribute()]
        protected override void InitializeAction()
        {
            this.childPanel = base.GetControl<global::Galbenia.Windows.Controls.HPanel>("childPanel");
            this.childRun = base.GetControl<global::Galbenia.Windows.Controls.Run>("childRun");
            // The cast throws InvalidCastException unless Action is a GraspMainWindowsAction.
            GraspMainWindowsAction a = (GraspMainWindowsAction)this.Action;

        }
    }
}
