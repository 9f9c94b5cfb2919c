/*
 * Entry form that binds its date, serial number, selector, text, amount and checkbox controls by
 * layout name, then wires them to a BankDuiZhangAddAction. Several controls share one Change
 * handler, so that handler receives the raising control only as the sender argument. The form's
 * Closing event is also routed to the action, which lets the action act before the form goes away.
 */
using System;
using System.Windows;
using System.Windows.Controls;
using System.Windows.Input;

using Galbenia.Windows.Controls;

namespace IndustryTradeClient.GeneralManage.Report {
    public class BankDuiZhangAddForm : Galbenia.Windows.Controls.Form {
        internal global::Galbenia.Windows.Controls.DateEdit date;
        internal global::Galbenia.Windows.Controls.SpinEdit serialNo;
        internal global::Galbenia.Windows.Controls.XWSelectorEdit jtype;
        internal global::Galbenia.Windows.Controls.TextEdit settlementno;
        internal global::Galbenia.Windows.Controls.XWSelectorEdit etype;
        internal global::Galbenia.Windows.Controls.NumberEdit debittotal;
        internal global::Galbenia.Windows.Controls.NumberEdit lendtotal;
        internal global::Galbenia.Windows.Controls.XWSelectorEdit summary;
        internal global::Galbenia.Windows.Controls.CheckBox cbklxsr;
        internal global::Galbenia.Windows.Controls.Button btnOK;
        /// <summary>
        /// btnCancel is typed as CancelButton rather than Button, and unlike btnOK it gets no Click
        /// handler from this form.
        /// </summary>
        internal global::Galbenia.Windows.Controls.CancelButton btnCancel;

        public BankDuiZhangAddForm() {

        }

        [global::System.Diagnostics.DebuggerNonUserCodeAttribute()]
        protected override void InitializeAction()
        {
            this.date = base.GetControl<global::Galbenia.Windows.Controls.DateEdit>("date");
            this.serialNo = base.GetControl<global::Galbenia.Windows.Controls.SpinEdit>("serialNo");
            this.jtype = base.GetControl<global::Galbenia.Windows.Controls.XWSelectorEdit>("jtype");
            this.settlementno = base.GetControl<global::Galbenia.Windows.Controls.TextEdit>("settlementno");
            this.etype = base.GetControl<global::Galbenia.Windows.Controls.XWSelectorEdit>("etype");
            this.debittotal = base.GetControl<global::Galbenia.Windows.Controls.NumberEdit>("debittotal");
            this.lendtotal = base.GetControl<global::Galbenia.Windows.Controls.NumberEdit>("lendtotal");
            this.summary = base.GetControl<global::Galbenia.Windows.Controls.XWSelectorEdit>("summary");
            this.cbklxsr = base.GetControl<global::Galbenia.Windows.Controls.CheckBox>("cbklxsr");
            this.btnOK = base.GetControl<global::Galbenia.Windows.Controls.Button>("btnOK");
            this.btnCancel = base.GetControl<global::Galbenia.Windows.Controls.CancelButton>("btnCancel");
            // The cast throws InvalidCastException if Action is not a BankDuiZhangAddAction. Every
            // subscription below depends on it succeeding.
            BankDuiZhangAddAction a = (BankDuiZhangAddAction)this.Action;
            // DoFormClosing receives CancelEventArgs, so setting Cancel to true in that handler
            // keeps the form open.
            base.Closing += new System.EventHandler<System.ComponentModel.CancelEventArgs>(a.DoFormClosing);
            date.Change += new System.EventHandler(a.OnDateChange);
            // The SpinEdit serial number has its own handler rather than the shared OnFormChange.
            serialNo.Change += new System.EventHandler(a.OnSerialNoChange);
            // OnFormChange is attached to jtype, settlementno, etype and summary. Code that must
            // tell these four apart has to compare the sender with the fields.
            jtype.Change += new System.EventHandler(a.OnFormChange);
            settlementno.Change += new System.EventHandler(a.OnFormChange);
            etype.Change += new System.EventHandler(a.OnFormChange);
            // The debit and lend amount editors share DoTotalChange. An edit to either one reaches
            // the same handler, with the sender identifying which editor changed.
            debittotal.Change += new System.EventHandler(a.DoTotalChange);
            lendtotal.Change += new System.EventHandler(a.DoTotalChange);
            summary.Change += new System.EventHandler(a.OnFormChange);
            // summary raises both OnFormChange on Change and DoSummaryKeyDown on KeyDown. The key
            // handler gets the standard KeyEventArgs, including the pressed key.
            summary.KeyDown += new System.EventHandler<System.Windows.Input.KeyEventArgs>(a.DoSummaryKeyDown);
            // The cbklxsr checkbox reports through Change to its own CBKChange handler.
            cbklxsr.Change += new System.EventHandler(a.CBKChange);
            btnOK.Click += new System.EventHandler(a.BtnOKClick);
        }
    }
}
