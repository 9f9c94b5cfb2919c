/*
 * Wires an entry-editing form to a BankWaterAccountModifyAction. The form has date, serial number,
 * summary, voucher and debittotal/lendtotal fields. InitializeAction resolves seventeen named
 * controls, casts the form's Action and makes ten subscriptions to nine handlers. These cover
 * closing, the voucher checkbox, the date, key presses in summary, the voucher selector, both
 * totals and two buttons. Controls such as serialNo, period, etype, jtype and settlementno are
 * stored without any handler.
 */
using System;
using System.ComponentModel;
using System.Windows;
using System.Windows.Controls;
using System.Windows.Input;
using Galbenia.Windows.Controls;

namespace IndustryTradeClient.GeneralManage.Report
{
    public class BankWaterAccountModifyForm : global::Galbenia.Windows.Controls.Form
    {
        internal Galbenia.Windows.Controls.CheckBox chkCreateVoucher;
        internal Galbenia.Windows.Controls.DateEdit date;
        internal Galbenia.Windows.Controls.SpinEdit serialNo;
        internal Galbenia.Windows.Controls.XWSelectorEdit summary;
        internal Galbenia.Windows.Controls.DropDownEdit period;
        internal Galbenia.Windows.Controls.SelectorEdit vchcode;
        internal Galbenia.Windows.Controls.DropDownEdit deVoucherType;
        internal Galbenia.Windows.Controls.TextEdit otheratypeid;
        internal Galbenia.Windows.Controls.XWSelectorEdit etype;
        internal Galbenia.Windows.Controls.XWSelectorEdit jtype;
        internal Galbenia.Windows.Controls.TextEdit settlementno;
        internal Galbenia.Windows.Controls.NumberEdit debittotal;
        internal Galbenia.Windows.Controls.NumberEdit lendtotal;
        internal Galbenia.Windows.Controls.TextEdit edtComment;
        internal Galbenia.Windows.Controls.Button btnLoadVoucher;
        internal Galbenia.Windows.Controls.Button btnOK;
        internal Galbenia.Windows.Controls.CancelButton btnCancel;

        /// <summary>
        /// Marked as non-user code for the debugger. All seventeen lookups finish before the cast,
        /// so each field is assigned by the time its event is subscribed.
        /// </summary>
        [System.Diagnostics.DebuggerNonUserCode()]
        protected override void InitializeAction()
        {
            this.chkCreateVoucher = this.GetControl<Galbenia.Windows.Controls.CheckBox>("chkCreateVoucher");
            this.date = this.GetControl<Galbenia.Windows.Controls.DateEdit>("date");
            this.serialNo = this.GetControl<Galbenia.Windows.Controls.SpinEdit>("serialNo");
            this.summary = this.GetControl<Galbenia.Windows.Controls.XWSelectorEdit>("summary");
            this.period = this.GetControl<Galbenia.Windows.Controls.DropDownEdit>("period");
            this.vchcode = this.GetControl<Galbenia.Windows.Controls.SelectorEdit>("vchcode");
            this.deVoucherType = this.GetControl<Galbenia.Windows.Controls.DropDownEdit>("deVoucherType");
            this.otheratypeid = this.GetControl<Galbenia.Windows.Controls.TextEdit>("otheratypeid");
            this.etype = this.GetControl<Galbenia.Windows.Controls.XWSelectorEdit>("etype");
            this.jtype = this.GetControl<Galbenia.Windows.Controls.XWSelectorEdit>("jtype");
            this.settlementno = this.GetControl<Galbenia.Windows.Controls.TextEdit>("settlementno");
            this.debittotal = this.GetControl<Galbenia.Windows.Controls.NumberEdit>("debittotal");
            this.lendtotal = this.GetControl<Galbenia.Windows.Controls.NumberEdit>("lendtotal");
            this.edtComment = this.GetControl<Galbenia.Windows.Controls.TextEdit>("edtComment");
            this.btnLoadVoucher = this.GetControl<Galbenia.Windows.Controls.Button>("btnLoadVoucher");
            this.btnOK = this.GetControl<Galbenia.Windows.Controls.Button>("btnOK");
            this.btnCancel = this.GetControl<Galbenia.Windows.Controls.CancelButton>("btnCancel");
            // Direct cast; an Action of any other type throws InvalidCastException and leaves
            // every event below unsubscribed.
            BankWaterAccountModifyAction action = ((BankWaterAccountModifyAction)(this.Action));
            // The handler gets CancelEventArgs, whose Cancel flag lets it ask to keep the form
            // open.
            this.Closing += new System.EventHandler<System.ComponentModel.CancelEventArgs>(action.DoFormClosing);
            this.chkCreateVoucher.Change += new System.EventHandler(action.DoCreateVoucherChange);
            this.date.Change += new System.EventHandler(action.OnDateChange);
            // summary is the only control wired for raw key input. Its handler gets WPF
            // KeyEventArgs, which expose the pressed Key and a Handled flag.
            this.summary.KeyDown += new System.EventHandler<System.Windows.Input.KeyEventArgs>(action.DoSummaryKeyDown);
            // vchcode has two separate hooks. Pressing its selector button goes to OnVchCodeClick,
            // while any change to its value goes to DoVoucherChange.
            this.vchcode.ButtonClick += new System.EventHandler(action.OnVchCodeClick);
            this.vchcode.Change += new System.EventHandler(action.DoVoucherChange);
            // Both totals share DoTotalChange, so an edit on either side runs one handler, which
            // must not assume which total changed.
            this.debittotal.Change += new System.EventHandler(action.DoTotalChange);
            this.lendtotal.Change += new System.EventHandler(action.DoTotalChange);
            this.btnLoadVoucher.Click += new System.EventHandler(action.LoadVoucherClick);
            this.btnOK.Click += new System.EventHandler(action.BtnOKClick);
        }

        public BankWaterAccountModifyForm()
        {
        }
    }
}
