/*
 * Binds the hint label, progress bar and percent label by name. It connects the form's Loaded and
 * Closing events to ReportCostCalculateAction, so the calculation starts on load and is shut down
 * on close.
 */
using System;
using Galbenia.Windows.Controls;
using System.Windows;

namespace CommonClient.CostCalculate
{
    public class ReportCostCalculateForm : Galbenia.Windows.Controls.Form
    {
        internal Label lblHint;
        internal ProgressBar pbPtype;
        internal Label lblPercent;

        protected override void InitializeAction()
        {
            lblHint = base.GetControl<Label>("lblHint");
            pbPtype = base.GetControl<ProgressBar>("pbPtype");
            lblPercent = base.GetControl<Label>("lblPercent");
            ReportCostCalculateAction act = (ReportCostCalculateAction)base.Action;
#pragma warning disable 612,618
            this.Loaded += new System.EventHandler(act.DoLoaded);
#pragma warning restore 612,618
            this.Closing += new System.EventHandler<System.ComponentModel.CancelEventArgs>(act.DoClosing);
        }
    }
}
