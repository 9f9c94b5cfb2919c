/*
 * Binds a hint label, a period label and OK and cancel buttons to an UnCheckOutAction; only the OK
 * click is routed to the action here.
 */
using System;
using System.Windows;
using Galbenia.Windows.Controls;
using Galbenia.Windows.Controls.Extensions;

namespace IndustryTradeClient.FAManage.BusinessManage
{
    public class UnCheckOutForm : Form
    {
        internal Label lblHint;
        internal Label lblPeriod;
        internal Button btnOk;
        internal CancelButton btnCancel;

        protected override void InitializeAction()
        {
            this.lblHint = this.GetControl<Label>("lblHint");
            this.lblPeriod = this.GetControl<Label>("lblPeriod");
            this.btnOk = this.GetControl<Button>("btnOk");
            this.btnCancel = this.GetControl<CancelButton>("btnCancel");
            // The cast throws InvalidCastException unless Action is an UnCheckOutAction.
            UnCheckOutAction act = (UnCheckOutAction)this.Action;
            this.btnOk.Click += new EventHandler(act.btnOk_Click);
        }
    }
}
