/*
 * Wires a record-entry form to a BankWaterAccountAddAction. After it fetches all eighteen controls
 * into fields, it routes form load and closing, the create-voucher check box, the date and
 * serial-number edits, the selector picks, the settlement number and the two amount fields to
 * their own handlers. Eight other edits, namely summary, period, vchcode, voucher type, the three
 * selectors and the comment, send Change to the shared OnFormChange hook. Fields must be set
 * before subscribing, since each += reads one.
 */
using System;
using System.ComponentModel;
using System.Windows;
using System.Windows.Input;
using Galbenia.Windows.Controls;
using Galbenia.Windows.Controls.Extensions;
using Grasp.IndustryTrade.Controls;
using Grasp.IndustryTrade.Controls.CMControls;

namespace IndustryTradeClient.GeneralManage.Report
{
    public class BankWaterAccountAddForm : Form
    {
        internal CheckBox chkCreateVoucher;
        internal DateEdit date;
        internal SpinEdit serialNo;
        internal XWSelectorEdit summary;
        internal DropDownEdit period;
        internal SelectorEdit vchcode;
        internal DropDownEdit deVoucherType;
        internal TextEdit otheratypeid;
        internal XWSelectorEdit edtSelectAtype;
        internal XWSelectorEdit etype;
        internal XWSelectorEdit jtype;
        internal TextEdit settlementno;
        internal NumberEdit debittotal;
        internal NumberEdit lendtotal;
        internal TextEdit edtComment;
        internal CheckBox cbklxsr;
        internal Button btnOK;
        internal CancelButton btnCancel;

        protected override void InitializeAction()
        {
            this.chkCreateVoucher = this.GetControl<CheckBox>("chkCreateVoucher");
            this.date = this.GetControl<DateEdit>("date");
            this.serialNo = this.GetControl<SpinEdit>("serialNo");
            this.summary = this.GetControl<XWSelectorEdit>("summary");
            this.period = this.GetControl<DropDownEdit>("period");
            this.vchcode = this.GetControl<SelectorEdit>("vchcode");
            this.deVoucherType = this.GetControl<DropDownEdit>("deVoucherType");
            // otheratypeid is fetched but gets no subscription here.
            this.otheratypeid = this.GetControl<TextEdit>("otheratypeid");
            this.edtSelectAtype = this.GetControl<XWSelectorEdit>("edtSelectAtype");
            this.etype = this.GetControl<XWSelectorEdit>("etype");
            this.jtype = this.GetControl<XWSelectorEdit>("jtype");
            this.settlementno = this.GetControl<TextEdit>("settlementno");
            this.debittotal = this.GetControl<NumberEdit>("debittotal");
            this.lendtotal = this.GetControl<NumberEdit>("lendtotal");
            this.edtComment = this.GetControl<TextEdit>("edtComment");
            this.cbklxsr = this.GetControl<CheckBox>("cbklxsr");
            this.btnOK = this.GetControl<Button>("btnOK");
            this.btnCancel = this.GetControl<CancelButton>("btnCancel");
            BankWaterAccountAddAction act = (BankWaterAccountAddAction)this.Action;
            this.Loaded += new EventHandler(act.doFormLoaded);
            // Closing carries System.ComponentModel.CancelEventArgs, so DoFormClosing can set
            // Cancel to keep the form open.
            this.Closing += new EventHandler<System.ComponentModel.CancelEventArgs>(act.DoFormClosing);
            this.chkCreateVoucher.Click += new EventHandler(act.chkCreateVoucherClick);
            this.date.Change += new EventHandler(act.OnDateChange);
            this.serialNo.Change += new EventHandler(act.OnSerialNoChange);
            // summary subscribes twice: Change goes to the shared form hook, and KeyDown goes to
            // its own handler, which receives System.Windows.Input.KeyEventArgs.
            this.summary.Change += new EventHandler(act.OnFormChange);
            this.summary.KeyDown += new EventHandler<System.Windows.Input.KeyEventArgs>(act.DoSummaryKeyDown);
            this.period.Change += new EventHandler(act.OnFormChange);
            // vchcode's ButtonClick is separate from its Change. Pressing the button runs
            // OnVchCodeClick, while an edited value goes to the form hook.
            this.vchcode.ButtonClick += new EventHandler(act.OnVchCodeClick);
            this.vchcode.Change += new EventHandler(act.OnFormChange);
            this.deVoucherType.Change += new EventHandler(act.OnFormChange);
            // Each of the three selectors pairs the shared Change hook with its own
            // SelectorSelected handler, so picking from edtSelectAtype, etype or jtype ends in
            // different code.
            this.edtSelectAtype.SelectorSelected += new EventHandler<SelectorSelectedEventArgs>(act.DoATypeSelected);
            this.edtSelectAtype.Change += new EventHandler(act.OnFormChange);
            this.etype.Change += new EventHandler(act.OnFormChange);
            this.etype.SelectorSelected += new EventHandler<SelectorSelectedEventArgs>(act.DoEmployeeSelected);
            this.jtype.Change += new EventHandler(act.OnFormChange);
            this.jtype.SelectorSelected += new EventHandler<SelectorSelectedEventArgs>(act.OnSettleTypeSelected);
            // settlementno, unlike the other text edits, has its own change handler instead of
            // OnFormChange.
            this.settlementno.Change += new EventHandler(act.OnSettleNoChange);
            // Both amount fields feed one handler, DoTotalChange.
            this.debittotal.Change += new EventHandler(act.DoTotalChange);
            this.lendtotal.Change += new EventHandler(act.DoTotalChange);
            this.edtComment.Change += new EventHandler(act.OnFormChange);
            // cbklxsr reports through Change, while chkCreateVoucher reports through Click.
            this.cbklxsr.Change += new EventHandler(act.CBKChange);
            this.btnOK.Click += new EventHandler(act.BtnOKClick);
        }
    }
}
