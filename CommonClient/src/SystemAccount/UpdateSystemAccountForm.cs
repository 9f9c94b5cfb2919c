/*
 * Exposes the hint label, progress bar and percent label to UpdateSystemAccountAction and hooks
 * the form's Loaded and Closing events to it. The action's DoLoaded runs once the form has loaded,
 * and through the CancelEventArgs passed to DoClosing the action can keep the form from closing.
 */
namespace CommonClient.SystemAccount
{
    using System;
    using System.ComponentModel;
    using System.Diagnostics;
    using System.Diagnostics.CodeAnalysis;
    using System.Windows;
    using System.Windows.Controls;
    
    
    public class UpdateSystemAccountForm : Galbenia.Windows.Controls.Form
    {
        
        internal Galbenia.Windows.Controls.Label lblHint;
        
        internal Galbenia.Windows.Controls.ProgressBar progressBar;
        
        internal Galbenia.Windows.Controls.Label lblPercent;
        
        [System.Diagnostics.DebuggerNonUserCodeAttribute()]
        protected override void InitializeAction() {
            this.lblHint = this.GetControl<Galbenia.Windows.Controls.Label>("lblHint");
            this.progressBar = this.GetControl<Galbenia.Windows.Controls.ProgressBar>("progressBar");
            this.lblPercent = this.GetControl<Galbenia.Windows.Controls.Label>("lblPercent");
            CommonClient.SystemAccount.UpdateSystemAccountAction action = ((CommonClient.SystemAccount.UpdateSystemAccountAction)(this.Action));
            this.Loaded += new System.EventHandler(action.DoLoaded);
            // Closing uses CancelEventArgs, so setting Cancel in DoClosing keeps the form open.
            this.Closing += new System.EventHandler<System.ComponentModel.CancelEventArgs>(action.DoClosing);
        }
        
        public UpdateSystemAccountForm() {
        }
    }
}
