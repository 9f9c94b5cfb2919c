/*
 * Binds a bill-entry form to its controller. InitializeAction first pulls each named control out
 * of the form into a typed field. It then casts the form's Action to BillGatheringAction and
 * subscribes that object's methods to form, toolbar, menu, editor and grid events. The form holds
 * no logic of its own, so behavior lives in the action's methods. All lookups must finish before
 * any subscription, because each += reads a field that stays null until its GetControl call has
 * run. Many editors and both grids feed the single DoDataChange handler, so any edit reaches one
 * shared change path.
 */
namespace IndustryTradeClient.CAManage.Bills
{
    using System;
    using System.Diagnostics;
    using System.Windows;
    using System.Windows.Browser;
    using System.Windows.Controls;
    using System.Windows.Markup;
    using Galbenia.Windows.Controls;
    using Galbenia.Windows.Controls.Extensions;
    using Grasp.IndustryTrade.Controls.CMControls;

    /// <summary>
    /// The typed fields below mirror named controls, and each field name matches the string key
    /// passed to GetControl. They are internal, so code in the same assembly can reach the controls
    /// directly.
    /// </summary>
    public class BillGatheringForm : Form
    {
        internal CMToolButton btnNew;
        internal CMToolButton btnModify;
        internal CMToolButton btnCancel;
        internal CMToolButton btnDelete;
        internal CMToolButton btnSave;
        internal PopupMenu pmSaveBill;
        internal Galbenia.Windows.Controls.MenuItem meSaveBill;
        internal Galbenia.Windows.Controls.MenuItem meSaveToDraft;
        internal CMToolButton btnAuditing;
        internal PopupMenu pmAuditBill;
        internal Galbenia.Windows.Controls.MenuItem meAuditBill;
        internal Galbenia.Windows.Controls.MenuItem meUnAuditBill;
        internal Galbenia.Windows.Controls.MenuItem meReAuditBill;
        internal CMToolButton btnLoadFromOther;
        /// <summary>
        /// btnCopyBill, pmCopyBill, btnAllot and pmAllot are looked up but get no event
        /// subscription in InitializeAction. Of the allot group, only the meAuto and meReJie items
        /// are wired.
        /// </summary>
        internal CMToolMenuButton btnCopyBill;
        internal PopupMenu pmCopyBill;
        internal CMToolMenuButton btnAllot;
        internal PopupMenu pmAllot;
        internal Galbenia.Windows.Controls.MenuItem meAuto;
        internal Galbenia.Windows.Controls.MenuItem meReJie;
        /// <summary>
        /// Of the view group, only meViewVoucher is wired; meViewPrevBill is fetched but gets no
        /// handler in this class.
        /// </summary>
        internal CMToolMenuButton btnView;
        internal PopupMenu pmView;
        internal Galbenia.Windows.Controls.MenuItem meViewVoucher;
        internal Galbenia.Windows.Controls.MenuItem meViewPrevBill;
        /// <summary>
        /// btnIntfCommon, pmIntfBillMenu, btnPrint and printAction are fetched but get no handler
        /// in this class.
        /// </summary>
        internal CMToolMenuButton btnIntfCommon;
        internal PopupMenu pmIntfBillMenu;
        internal CMToolPrintButton btnPrint;
        internal CMReportAction printAction;
        internal CMToolButton btnClose;
        /// <summary>
        /// The title, audit image, bill mark, pop-tip check box and print-count label are display
        /// fields with no events attached here.
        /// </summary>
        internal CMTitleLable LbTitle;
        internal Galbenia.Windows.Controls.Image imgAudit;
        internal Galbenia.Windows.Controls.Image imgBillMark;
        internal Galbenia.Windows.Controls.CheckBox ckbShowPopTip;
        internal Galbenia.Windows.Controls.Label lbPrintCount;
        /// <summary>
        /// The header editors (date, number and the four XWSelectorEdit type selectors) each report
        /// Change to DoDataChange and also carry a second, field-specific event.
        /// </summary>
        internal DateEdit edtBillDate;
        internal ButtonEdit edtBillNumber;
        internal Galbenia.Windows.Controls.Label lbAuditor;
        internal XWSelectorEdit edtBType;
        internal XWSelectorEdit edtEType;
        internal XWSelectorEdit edtDType;
        /// <summary>
        /// lbArAp and hbImgBtn1 are fetched, but no events are attached to them.
        /// </summary>
        internal TextEdit lbArAp;
        internal HBlock hbImgBtn1;
        internal XWSelectorEdit edtMType;
        internal XWSelectorEdit edtSummary;
        /// <summary>
        /// Sixteen user-defined editors sit under blkUserDefined: 01–10 are SelectorEdit, 11–13
        /// DateEdit and 14–16 NumberEdit. All sixteen forward Change to DoDataChange and nothing
        /// else.
        /// </summary>
        internal VBlock blkUserDefined;
        internal SelectorEdit edtUserDefined01;
        internal SelectorEdit edtUserDefined02;
        internal SelectorEdit edtUserDefined03;
        internal SelectorEdit edtUserDefined04;
        internal SelectorEdit edtUserDefined05;
        internal SelectorEdit edtUserDefined06;
        internal SelectorEdit edtUserDefined07;
        internal SelectorEdit edtUserDefined08;
        internal SelectorEdit edtUserDefined09;
        internal SelectorEdit edtUserDefined10;
        internal DateEdit edtUserDefined11;
        internal DateEdit edtUserDefined12;
        internal DateEdit edtUserDefined13;
        internal NumberEdit edtUserDefined14;
        internal NumberEdit edtUserDefined15;
        internal NumberEdit edtUserDefined16;
        /// <summary>
        /// The two grids are wired identically except for CellBeginEdit, which goes to a separate
        /// handler for each grid.
        /// </summary>
        internal CMXWGrid MainGrid;
        internal CMXWGrid OtherGrid;
        internal Galbenia.Windows.Controls.CheckBox chkSetDir;
        internal Galbenia.Windows.Controls.Label lbTotal;

        /// <summary>
        /// The constructor assigns nothing; the fields get their values in InitializeAction.
        /// </summary>
        public BillGatheringForm()
        {
        }

        /// <summary>
        /// DebuggerNonUserCode makes the debugger treat this method as non-user code, so stepping
        /// skips it. The override fills every control field first and only then subscribes
        /// handlers; swapping the two phases would dereference null fields.
        /// </summary>
        [DebuggerNonUserCode]
        protected override void InitializeAction()
        {
            // Each key must stay equal to the control's name. If a lookup yields null, the
            // matching += below throws NullReferenceException.
            btnNew = GetControl<CMToolButton>("btnNew");
            btnModify = GetControl<CMToolButton>("btnModify");
            btnCancel = GetControl<CMToolButton>("btnCancel");
            btnDelete = GetControl<CMToolButton>("btnDelete");
            btnSave = GetControl<CMToolButton>("btnSave");
            pmSaveBill = GetControl<PopupMenu>("pmSaveBill");
            meSaveBill = GetControl<Galbenia.Windows.Controls.MenuItem>("meSaveBill");
            meSaveToDraft = GetControl<Galbenia.Windows.Controls.MenuItem>("meSaveToDraft");
            btnAuditing = GetControl<CMToolButton>("btnAuditing");
            pmAuditBill = GetControl<PopupMenu>("pmAuditBill");
            meAuditBill = GetControl<Galbenia.Windows.Controls.MenuItem>("meAuditBill");
            meUnAuditBill = GetControl<Galbenia.Windows.Controls.MenuItem>("meUnAuditBill");
            meReAuditBill = GetControl<Galbenia.Windows.Controls.MenuItem>("meReAuditBill");
            btnLoadFromOther = GetControl<CMToolButton>("btnLoadFromOther");
            btnCopyBill = GetControl<CMToolMenuButton>("btnCopyBill");
            pmCopyBill = GetControl<PopupMenu>("pmCopyBill");
            btnAllot = GetControl<CMToolMenuButton>("btnAllot");
            pmAllot = GetControl<PopupMenu>("pmAllot");
            meAuto = GetControl<Galbenia.Windows.Controls.MenuItem>("meAuto");
            meReJie = GetControl<Galbenia.Windows.Controls.MenuItem>("meReJie");
            btnView = GetControl<CMToolMenuButton>("btnView");
            pmView = GetControl<PopupMenu>("pmView");
            meViewVoucher = GetControl<Galbenia.Windows.Controls.MenuItem>("meViewVoucher");
            meViewPrevBill = GetControl<Galbenia.Windows.Controls.MenuItem>("meViewPrevBill");
            btnIntfCommon = GetControl<CMToolMenuButton>("btnIntfCommon");
            pmIntfBillMenu = GetControl<PopupMenu>("pmIntfBillMenu");
            btnPrint = GetControl<CMToolPrintButton>("btnPrint");
            printAction = GetControl<CMReportAction>("printAction");
            btnClose = GetControl<CMToolButton>("btnClose");
            LbTitle = GetControl<CMTitleLable>("LbTitle");
            imgAudit = GetControl<Galbenia.Windows.Controls.Image>("imgAudit");
            imgBillMark = GetControl<Galbenia.Windows.Controls.Image>("imgBillMark");
            ckbShowPopTip = GetControl<Galbenia.Windows.Controls.CheckBox>("ckbShowPopTip");
            lbPrintCount = GetControl<Galbenia.Windows.Controls.Label>("lbPrintCount");
            edtBillDate = GetControl<DateEdit>("edtBillDate");
            edtBillNumber = GetControl<ButtonEdit>("edtBillNumber");
            lbAuditor = GetControl<Galbenia.Windows.Controls.Label>("lbAuditor");
            edtBType = GetControl<XWSelectorEdit>("edtBType");
            edtEType = GetControl<XWSelectorEdit>("edtEType");
            edtDType = GetControl<XWSelectorEdit>("edtDType");
            lbArAp = GetControl<TextEdit>("lbArAp");
            hbImgBtn1 = GetControl<HBlock>("hbImgBtn1");
            edtMType = GetControl<XWSelectorEdit>("edtMType");
            edtSummary = GetControl<XWSelectorEdit>("edtSummary");
            blkUserDefined = GetControl<VBlock>("blkUserDefined");
            edtUserDefined01 = GetControl<SelectorEdit>("edtUserDefined01");
            edtUserDefined02 = GetControl<SelectorEdit>("edtUserDefined02");
            edtUserDefined03 = GetControl<SelectorEdit>("edtUserDefined03");
            edtUserDefined04 = GetControl<SelectorEdit>("edtUserDefined04");
            edtUserDefined05 = GetControl<SelectorEdit>("edtUserDefined05");
            edtUserDefined06 = GetControl<SelectorEdit>("edtUserDefined06");
            edtUserDefined07 = GetControl<SelectorEdit>("edtUserDefined07");
            edtUserDefined08 = GetControl<SelectorEdit>("edtUserDefined08");
            edtUserDefined09 = GetControl<SelectorEdit>("edtUserDefined09");
            edtUserDefined10 = GetControl<SelectorEdit>("edtUserDefined10");
            edtUserDefined11 = GetControl<DateEdit>("edtUserDefined11");
            edtUserDefined12 = GetControl<DateEdit>("edtUserDefined12");
            edtUserDefined13 = GetControl<DateEdit>("edtUserDefined13");
            edtUserDefined14 = GetControl<NumberEdit>("edtUserDefined14");
            edtUserDefined15 = GetControl<NumberEdit>("edtUserDefined15");
            edtUserDefined16 = GetControl<NumberEdit>("edtUserDefined16");
            MainGrid = GetControl<CMXWGrid>("MainGrid");
            OtherGrid = GetControl<CMXWGrid>("OtherGrid");
            chkSetDir = GetControl<Galbenia.Windows.Controls.CheckBox>("chkSetDir");
            lbTotal = GetControl<Galbenia.Windows.Controls.Label>("lbTotal");

            // The cast throws InvalidCastException if the form's Action is not a
            // BillGatheringAction, and it does so before any handler is attached. This one action
            // object then receives every event below.
            BillGatheringAction action = (BillGatheringAction)this.Action;
            // Form lifecycle events go to the action as well. The order of subscription here has
            // no effect on when each event fires.
            Closing += action.DoFormCloseing;
            Loading += action.DoFormLoading;
            Loaded += action.DoFormLoaded;
            btnNew.Click += action.DobtnNewClick;
            btnModify.Click += action.DobtnModifyClick;
            btnCancel.Click += action.DobtnCancelClick;
            btnDelete.Click += action.DobtnDeleteClick;
            // btnSave and meSaveBill share DobtnSaveClick, so both paths save through one method.
            // meSaveToDraft uses DobtnSaveAsClick instead.
            btnSave.Click += action.DobtnSaveClick;
            meSaveBill.Click += action.DobtnSaveClick;
            meSaveToDraft.Click += action.DobtnSaveAsClick;
            // btnAuditing and meAuditBill both run DobtnAuditing. The un-audit and re-audit menu
            // items each have their own handler.
            btnAuditing.Click += action.DobtnAuditing;
            meAuditBill.Click += action.DobtnAuditing;
            meUnAuditBill.Click += action.DobtnUnAuditing;
            meReAuditBill.Click += action.DobtnReAuditing;
            btnLoadFromOther.Click += action.DobtnLoadFromOtherClick;
            meAuto.Click += action.DobtnAutoClick;
            meReJie.Click += action.DobtnReJieClick;
            meViewVoucher.Click += action.DobtnViewVoucherClick;
            btnClose.Click += action.DobtnCloseClick;
            // edtBillDate gets two handlers: Change feeds the shared DoDataChange, and LostFocus
            // runs DoBillDateLostFocus when focus leaves the editor.
            edtBillDate.Change += action.DoDataChange;
            edtBillDate.LostFocus += action.DoBillDateLostFocus;
            edtBillNumber.Change += action.DoDataChange;
            // ButtonClick on the bill-number editor runs DoedtBillNumberClick, separately from its
            // Change handling.
            edtBillNumber.ButtonClick += action.DoedtBillNumberClick;
            edtBType.Change += action.DoDataChange;
            // Each type selector pairs DoDataChange on Change with its own Do…Selected handler on
            // SelectorSelected, so a selection can be handled apart from a plain value change.
            edtBType.SelectorSelected += action.DoBTypeSelected;
            edtEType.Change += action.DoDataChange;
            edtEType.SelectorSelected += action.DoETypeSelected;
            edtDType.Change += action.DoDataChange;
            edtDType.SelectorSelected += action.DoDTypeSelected;
            edtMType.Change += action.DoDataChange;
            edtMType.SelectorSelected += action.DoMTypeSelected;
            // The summary editor is the only control with a KeyDown subscription, which goes to
            // DoSummaryKeyDown.
            edtSummary.KeyDown += action.DoSummaryKeyDown;
            edtSummary.Change += action.DoDataChange;
            // These are sixteen identical Change subscriptions; a new user-defined editor needs
            // its own line here to reach DoDataChange.
            edtUserDefined01.Change += action.DoDataChange;
            edtUserDefined02.Change += action.DoDataChange;
            edtUserDefined03.Change += action.DoDataChange;
            edtUserDefined04.Change += action.DoDataChange;
            edtUserDefined05.Change += action.DoDataChange;
            edtUserDefined06.Change += action.DoDataChange;
            edtUserDefined07.Change += action.DoDataChange;
            edtUserDefined08.Change += action.DoDataChange;
            edtUserDefined09.Change += action.DoDataChange;
            edtUserDefined10.Change += action.DoDataChange;
            edtUserDefined11.Change += action.DoDataChange;
            edtUserDefined12.Change += action.DoDataChange;
            edtUserDefined13.Change += action.DoDataChange;
            edtUserDefined14.Change += action.DoDataChange;
            edtUserDefined15.Change += action.DoDataChange;
            edtUserDefined16.Change += action.DoDataChange;
            // Both grids share DoDataChange, DoContextMenu and DoSummaryChanged, so those handlers
            // receive events from either grid.
            MainGrid.CellBeginEdit += action.DoMainGridCellBeginEdit;
            MainGrid.Change += action.DoDataChange;
            MainGrid.ContextMenu += action.DoContextMenu;
            MainGrid.SummaryChanged += action.DoSummaryChanged;
            OtherGrid.CellBeginEdit += action.DoOtherGridCellBeginEdit;
            OtherGrid.Change += action.DoDataChange;
            OtherGrid.ContextMenu += action.DoContextMenu;
            OtherGrid.SummaryChanged += action.DoSummaryChanged;
            // No other control routes to DoSetDir. lbTotal, fetched just before, gets no handler.
            chkSetDir.Click += action.DoSetDir;
        }
    }
}
