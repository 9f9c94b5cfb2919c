/*
 * Edit form whose InitializeAction fetches each named control from the form's layout through
 * GetControl and stores it in an internal field. It then casts the form's Action to
 * BankBillModifyAction and attaches that object's handlers to the date and amount Change events
 * and to the OK and Cancel clicks. The fields must be filled before the handlers are attached,
 * because each subscription reads a field.
 */
using System;
using System.Windows;
using System.Windows.Controls;

using Galbenia.Windows.Controls;
using Grasp.IndustryTrade.Controls;
using Grasp.IndustryTrade.Controls.CMControls;


namespace IndustryTradeClient.GeneralManage.BusinessManage {
    public class BankBillModifyForm : Galbenia.Windows.Controls.Form {
        internal global::Galbenia.Windows.Controls.TextEdit ticketno;
        internal global::Galbenia.Windows.Controls.XWSelectorEdit btype;
        internal global::Galbenia.Windows.Controls.DateEdit todate;
        internal global::Galbenia.Windows.Controls.NumberEdit total;
        internal global::Galbenia.Windows.Controls.TextEdit memo;
        internal global::Galbenia.Windows.Controls.CheckBox finishstatus;
        internal global::Galbenia.Windows.Controls.Button btnOK;
        internal global::Galbenia.Windows.Controls.Button btnCancel;

        public BankBillModifyForm() {

        }

        /// <summary>
        /// Override of the base Form hook, marked so debuggers step over it. Each GetControl call
        /// looks up a control by its layout name as the requested type.
        /// </summary>
        [global::System.Diagnostics.DebuggerNonUserCodeAttribute()]
        protected override void InitializeAction()
        {
            this.ticketno = base.GetControl<global::Galbenia.Windows.Controls.TextEdit>("ticketno");
            this.btype = base.GetControl<global::Galbenia.Windows.Controls.XWSelectorEdit>("btype");
            this.todate = base.GetControl<global::Galbenia.Windows.Controls.DateEdit>("todate");
            this.total = base.GetControl<global::Galbenia.Windows.Controls.NumberEdit>("total");
            this.memo = base.GetControl<global::Galbenia.Windows.Controls.TextEdit>("memo");
            this.finishstatus = base.GetControl<global::Galbenia.Windows.Controls.CheckBox>("finishstatus");
            this.btnOK = base.GetControl<global::Galbenia.Windows.Controls.Button>("btnOK");
            this.btnCancel = base.GetControl<global::Galbenia.Windows.Controls.Button>("btnCancel");
            // The cast throws InvalidCastException if Action is any other type, so the form only
            // works when paired with a BankBillModifyAction.
            BankBillModifyAction a = (BankBillModifyAction)this.Action;
            // Only the date and amount editors report edits to the action. Changes to ticketno,
            // btype, memo or finishstatus raise no handler from this form.
            todate.Change += new System.EventHandler(a.OnDateChange);
            total.Change += new System.EventHandler(a.OnTotalChange);
            btnOK.Click += new System.EventHandler(a.BtnOKClick);
            btnCancel.Click += new System.EventHandler(a.BtnCancelClick);
        }
    }
}
