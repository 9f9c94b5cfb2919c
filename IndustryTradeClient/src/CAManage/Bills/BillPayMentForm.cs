/*
 * Fetches the form's controls by name into typed fields, then attaches their events to handler
 * methods on a BillPayMentAction, so the form class holds no logic of its own. InitializeAction
 * runs in two phases: every field is assigned by GetControl first, and only afterwards are events
 * subscribed. Subscribing before a field is assigned would throw NullReferenceException. Several
 * sources share one handler. DoDataChange receives Change events from the header editors, all
 * sixteen user-defined editors and both grids, while the save and audit buttons share handlers
 * with their matching menu items.
 */
using System;
using System.ComponentModel;
using System.Diagnostics;
using Galbenia.Windows.Controls;
using Grasp.IndustryTrade.Controls.CMControls;

namespace IndustryTradeClient.CAManage.Bills
{
    public class BillPayMentForm : Form
    {
        /// <summary>
        /// Toolbar buttons for the bill's editing life cycle. New, Modify, Cancel, Delete and Close
        /// each get their own Click handler below; Save and Auditing share handlers with menu
        /// items.
        /// </summary>
        internal CMToolButton btnNew;
        internal CMToolButton btnModify;
        internal CMToolButton btnCancel;
        internal CMToolButton btnDelete;
        internal CMToolButton btnSave;
        /// <summary>
        /// Popup menus sit beside the buttons that own them. Only menu items are subscribed, never
        /// the PopupMenu objects, so a new item needs its own Click line in InitializeAction.
        /// </summary>
        internal PopupMenu pmSaveBill;
        internal MenuItem meSaveBill;
        internal MenuItem meSaveToDraft;
        internal CMToolButton btnAuditing;
        internal PopupMenu pmAuditBill;
        internal MenuItem meAuditBill;
        internal MenuItem meUnAuditBill;
        internal MenuItem meReAuditBill;
        internal CMToolButton btnLoadFromOther;
        internal CMToolMenuButton btnCopyBill;
        internal PopupMenu pmCopyBill;
        /// <summary>
        /// btnAllot is fetched but gets no handler here. Its work arrives through meAuto and
        /// meReJie, which are wired to DobtnAutoClick and DobtnReJieClick.
        /// </summary>
        internal CMToolMenuButton btnAllot;
        internal PopupMenu pmAllot;
        internal MenuItem meAuto;
        internal MenuItem meReJie;
        internal CMToolMenuButton btnView;
        internal PopupMenu pmView;
        internal MenuItem meViewVoucher;
        /// <summary>
        /// meViewPrevBill is looked up but not subscribed in InitializeAction, unlike meViewVoucher
        /// just above it.
        /// </summary>
        internal MenuItem meViewPrevBill;
        /// <summary>
        /// btnIntfCommon, pmIntfBillMenu, btnPrint and printAction are only resolved here. Any
        /// behaviour they have is not attached by this method.
        /// </summary>
        internal CMToolMenuButton btnIntfCommon;
        internal PopupMenu pmIntfBillMenu;
        internal CMToolPrintButton btnPrint;
        internal CMReportAction printAction;
        internal CMToolButton btnClose;
        /// <summary>
        /// Display elements, from the title down to the print count. None of them is subscribed
        /// below, so they are presumably written by the action rather than read from user input.
        /// </summary>
        internal CMTitleLable LbTitle;
        internal Image imgAudit;
        internal Image imgBillMark;
        internal CheckBox ckbShowPopTip;
        internal Label lbPrintCount;
        /// <summary>
        /// Header editors. Every one except lbArAp reports edits to DoDataChange. The selector
        /// editors also raise SelectorSelected into a handler for each field.
        /// </summary>
        internal DateEdit edtBillDate;
        internal ButtonEdit edtBillNumber;
        internal Label lbAuditor;
        internal XWSelectorEdit edtBType;
        internal XWSelectorEdit edtEType;
        internal XWSelectorEdit edtDType;
        /// <summary>
        /// lbArAp is typed as a TextEdit despite its label-style name, and it is not wired to
        /// DoDataChange.
        /// </summary>
        internal TextEdit lbArAp;
        internal HBlock hbImgBtn1;
        internal XWSelectorEdit edtMType;
        internal XWSelectorEdit edtSummary;
        /// <summary>
        /// blkUserDefined is the container for the sixteen user-defined editors that follow. Only
        /// the editors themselves are subscribed.
        /// </summary>
        internal VBlock blkUserDefined;
        /// <summary>
        /// User-defined fields are split by type: 01–10 are SelectorEdit, 11–13 DateEdit and 14–16
        /// NumberEdit. The control looked up for each name must match its field's type.
        /// </summary>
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
        /// Two grids with symmetric wiring. Each has its own CellBeginEdit handler, while Change,
        /// ContextMenu and SummaryChanged go to handlers the grids share.
        /// </summary>
        internal CMXWGrid MainGrid;
        internal CMXWGrid OtherGrid;
        /// <summary>
        /// chkSetDir is wired through Click to DoSetDir, not Change to DoDataChange. Toggling it
        /// therefore does not pass through the shared change handler.
        /// </summary>
        internal CheckBox chkSetDir;
        internal Label lbTotal;
        /// <summary>
        /// The debugger steps over this method by default because of DebuggerNonUserCode.
        /// </summary>
        [DebuggerNonUserCode()]
        protected override void InitializeAction()
        {
            // Each string must match a control name in the form's layout. GetControl<T> returns
            // the control as the field's type, so a renamed control or a type mismatch breaks the
            // binding.
            this.btnNew = this.GetControl<CMToolButton>("btnNew");
            this.btnModify = this.GetControl<CMToolButton>("btnModify");
            this.btnCancel = this.GetControl<CMToolButton>("btnCancel");
            this.btnDelete = this.GetControl<CMToolButton>("btnDelete");
            this.btnSave = this.GetControl<CMToolButton>("btnSave");
            this.pmSaveBill = this.GetControl<PopupMenu>("pmSaveBill");
            this.meSaveBill = this.GetControl<MenuItem>("meSaveBill");
            this.meSaveToDraft = this.GetControl<MenuItem>("meSaveToDraft");
            this.btnAuditing = this.GetControl<CMToolButton>("btnAuditing");
            this.pmAuditBill = this.GetControl<PopupMenu>("pmAuditBill");
            this.meAuditBill = this.GetControl<MenuItem>("meAuditBill");
            this.meUnAuditBill = this.GetControl<MenuItem>("meUnAuditBill");
            this.meReAuditBill = this.GetControl<MenuItem>("meReAuditBill");
            this.btnLoadFromOther = this.GetControl<CMToolButton>("btnLoadFromOther");
            this.btnCopyBill = this.GetControl<CMToolMenuButton>("btnCopyBill");
            this.pmCopyBill = this.GetControl<PopupMenu>("pmCopyBill");
            this.btnAllot = this.GetControl<CMToolMenuButton>("btnAllot");
            this.pmAllot = this.GetControl<PopupMenu>("pmAllot");
            this.meAuto = this.GetControl<MenuItem>("meAuto");
            this.meReJie = this.GetControl<MenuItem>("meReJie");
            this.btnView = this.GetControl<CMToolMenuButton>("btnView");
            this.pmView = this.GetControl<PopupMenu>("pmView");
            this.meViewVoucher = this.GetControl<MenuItem>("meViewVoucher");
            this.meViewPrevBill = this.GetControl<MenuItem>("meViewPrevBill");
            this.btnIntfCommon = this.GetControl<CMToolMenuButton>("btnIntfCommon");
            this.pmIntfBillMenu = this.GetControl<PopupMenu>("pmIntfBillMenu");
            this.btnPrint = this.GetControl<CMToolPrintButton>("btnPrint");
            this.printAction = this.GetControl<CMReportAction>("printAction");
            this.btnClose = this.GetControl<CMToolButton>("btnClose");
            this.LbTitle = this.GetControl<CMTitleLable>("LbTitle");
            this.imgAudit = this.GetControl<Image>("imgAudit");
            this.imgBillMark = this.GetControl<Image>("imgBillMark");
            this.ckbShowPopTip = this.GetControl<CheckBox>("ckbShowPopTip");
            this.lbPrintCount = this.GetControl<Label>("lbPrintCount");
            this.edtBillDate = this.GetControl<DateEdit>("edtBillDate");
            this.edtBillNumber = this.GetControl<ButtonEdit>("edtBillNumber");
            this.lbAuditor = this.GetControl<Label>("lbAuditor");
            this.edtBType = this.GetControl<XWSelectorEdit>("edtBType");
            this.edtEType = this.GetControl<XWSelectorEdit>("edtEType");
            this.edtDType = this.GetControl<XWSelectorEdit>("edtDType");
            this.lbArAp = this.GetControl<TextEdit>("lbArAp");
            this.hbImgBtn1 = this.GetControl<HBlock>("hbImgBtn1");
            this.edtMType = this.GetControl<XWSelectorEdit>("edtMType");
            this.edtSummary = this.GetControl<XWSelectorEdit>("edtSummary");
            this.blkUserDefined = this.GetControl<VBlock>("blkUserDefined");
            this.edtUserDefined01 = this.GetControl<SelectorEdit>("edtUserDefined01");
            this.edtUserDefined02 = this.GetControl<SelectorEdit>("edtUserDefined02");
            this.edtUserDefined03 = this.GetControl<SelectorEdit>("edtUserDefined03");
            this.edtUserDefined04 = this.GetControl<SelectorEdit>("edtUserDefined04");
            this.edtUserDefined05 = this.GetControl<SelectorEdit>("edtUserDefined05");
            this.edtUserDefined06 = this.GetControl<SelectorEdit>("edtUserDefined06");
            this.edtUserDefined07 = this.GetControl<SelectorEdit>("edtUserDefined07");
            this.edtUserDefined08 = this.GetControl<SelectorEdit>("edtUserDefined08");
            this.edtUserDefined09 = this.GetControl<SelectorEdit>("edtUserDefined09");
            this.edtUserDefined10 = this.GetControl<SelectorEdit>("edtUserDefined10");
            this.edtUserDefined11 = this.GetControl<DateEdit>("edtUserDefined11");
            this.edtUserDefined12 = this.GetControl<DateEdit>("edtUserDefined12");
            this.edtUserDefined13 = this.GetControl<DateEdit>("edtUserDefined13");
            this.edtUserDefined14 = this.GetControl<NumberEdit>("edtUserDefined14");
            this.edtUserDefined15 = this.GetControl<NumberEdit>("edtUserDefined15");
            this.edtUserDefined16 = this.GetControl<NumberEdit>("edtUserDefined16");
            this.MainGrid = this.GetControl<CMXWGrid>("MainGrid");
            this.OtherGrid = this.GetControl<CMXWGrid>("OtherGrid");
            this.chkSetDir = this.GetControl<CheckBox>("chkSetDir");
            this.lbTotal = this.GetControl<Label>("lbTotal");
            // The cast requires Action to already be a BillPayMentAction when this runs; any other
            // type makes it throw InvalidCastException. Every handler below is an instance method
            // on this one action object.
            BillPayMentAction action = ((BillPayMentAction)(this.Action));
            // Closing passes a CancelEventArgs, whose Cancel flag DoFormCloseing can set. Loading
            // and Loaded are separate hooks, one for each stage of loading.
            this.Closing += new EventHandler<System.ComponentModel.CancelEventArgs>(action.DoFormCloseing);
            this.Loading += new EventHandler(action.DoFormLoading);
            this.Loaded += new EventHandler(action.DoFormLoaded);
            this.btnNew.Click += new EventHandler(action.DobtnNewClick);
            this.btnModify.Click += new EventHandler(action.DobtnModifyClick);
            this.btnCancel.Click += new EventHandler(action.DobtnCancelClick);
            this.btnDelete.Click += new EventHandler(action.DobtnDeleteClick);
            this.btnSave.Click += new EventHandler(action.DobtnSaveClick);
            // meSaveBill reuses DobtnSaveClick, so the menu item and btnSave behave the same.
            // meSaveToDraft routes to DobtnSaveAsClick instead.
            this.meSaveBill.Click += new EventHandler(action.DobtnSaveClick);
            this.meSaveToDraft.Click += new EventHandler(action.DobtnSaveAsClick);
            this.btnAuditing.Click += new EventHandler(action.DobtnAuditing);
            // meAuditBill shares DobtnAuditing with btnAuditing. Un-audit and re-audit each get a
            // separate handler.
            this.meAuditBill.Click += new EventHandler(action.DobtnAuditing);
            this.meUnAuditBill.Click += new EventHandler(action.DobtnUnAuditing);
            this.meReAuditBill.Click += new EventHandler(action.DobtnReAuditing);
            this.btnLoadFromOther.Click += new EventHandler(action.DobtnLoadFromOtherClick);
            this.meAuto.Click += new EventHandler(action.DobtnAutoClick);
            this.meReJie.Click += new EventHandler(action.DobtnReJieClick);
            this.meViewVoucher.Click += new EventHandler(action.DobtnViewVoucherClick);
            this.btnClose.Click += new EventHandler(action.DobtnCloseClick);
            // The bill date has two handlers. Change marks the data as edited, and LostFocus runs
            // DoBillDateLostFocus once the user leaves the field.
            this.edtBillDate.Change += new EventHandler(action.DoDataChange);
            this.edtBillDate.LostFocus += new EventHandler(action.DoBillDateLostFocus);
            this.edtBillNumber.Change += new EventHandler(action.DoDataChange);
            // The bill number editor reports edits through Change. Its embedded button is handled
            // separately by DoedtBillNumberClick.
            this.edtBillNumber.ButtonClick += new EventHandler(action.DoedtBillNumberClick);
            this.edtBType.Change += new EventHandler(action.DoDataChange);
            // Each selector has two handlers: Change for the shared edit tracking and
            // SelectorSelected for a handler specific to that field. For example, picking a value
            // in edtBType fires DoBTypeSelected as well as DoDataChange.
            this.edtBType.SelectorSelected += new EventHandler<SelectorSelectedEventArgs>(action.DoBTypeSelected);
            this.edtEType.Change += new EventHandler(action.DoDataChange);
            this.edtEType.SelectorSelected += new EventHandler<SelectorSelectedEventArgs>(action.DoETypeSelected);
            this.edtDType.Change += new EventHandler(action.DoDataChange);
            this.edtDType.SelectorSelected += new EventHandler<SelectorSelectedEventArgs>(action.DoDTypeSelected);
            this.edtMType.Change += new EventHandler(action.DoDataChange);
            this.edtMType.SelectorSelected += new EventHandler<SelectorSelectedEventArgs>(action.DoMTypeSelected);
            // edtSummary takes WPF-style System.Windows.Input.KeyEventArgs on KeyDown, in addition
            // to the usual Change subscription.
            this.edtSummary.KeyDown += new EventHandler<System.Windows.Input.KeyEventArgs>(action.DoSummaryKeyDown);
            this.edtSummary.Change += new EventHandler(action.DoDataChange);
            // All sixteen user-defined editors feed DoDataChange whatever their editor type. A new
            // field needs its own line here to be tracked as an edit.
            this.edtUserDefined01.Change += new EventHandler(action.DoDataChange);
            this.edtUserDefined02.Change += new EventHandler(action.DoDataChange);
            this.edtUserDefined03.Change += new EventHandler(action.DoDataChange);
            this.edtUserDefined04.Change += new EventHandler(action.DoDataChange);
            this.edtUserDefined05.Change += new EventHandler(action.DoDataChange);
            this.edtUserDefined06.Change += new EventHandler(action.DoDataChange);
            this.edtUserDefined07.Change += new EventHandler(action.DoDataChange);
            this.edtUserDefined08.Change += new EventHandler(action.DoDataChange);
            this.edtUserDefined09.Change += new EventHandler(action.DoDataChange);
            this.edtUserDefined10.Change += new EventHandler(action.DoDataChange);
            this.edtUserDefined11.Change += new EventHandler(action.DoDataChange);
            this.edtUserDefined12.Change += new EventHandler(action.DoDataChange);
            this.edtUserDefined13.Change += new EventHandler(action.DoDataChange);
            this.edtUserDefined14.Change += new EventHandler(action.DoDataChange);
            this.edtUserDefined15.Change += new EventHandler(action.DoDataChange);
            this.edtUserDefined16.Change += new EventHandler(action.DoDataChange);
            // MainGrid and OtherGrid have separate CellBeginEdit handlers, so each grid can decide
            // per cell whether editing may start.
            this.MainGrid.CellBeginEdit += new EventHandler<DataGridCellBeginEditEventArgs>(action.DoMainGridCellBeginEdit);
            this.MainGrid.Change += new EventHandler(action.DoDataChange);
            // Both grids send context-menu requests to DoContextMenu. The
            // DataGridContextMenuEventArgs is the only thing that tells the handler which grid
            // raised the event.
            this.MainGrid.ContextMenu += new EventHandler<DataGridContextMenuEventArgs>(action.DoContextMenu);
            // SummaryChanged from either grid goes to DoSummaryChanged. It is separate from
            // Change, which feeds DoDataChange.
            this.MainGrid.SummaryChanged += new EventHandler(action.DoSummaryChanged);
            this.OtherGrid.CellBeginEdit += new EventHandler<DataGridCellBeginEditEventArgs>(action.DoOtherGridCellBeginEdit);
            this.OtherGrid.Change += new EventHandler(action.DoDataChange);
            this.OtherGrid.ContextMenu += new EventHandler<DataGridContextMenuEventArgs>(action.DoContextMenu);
            this.OtherGrid.SummaryChanged += new EventHandler(action.DoSummaryChanged);
            // chkSetDir is the last subscription. It uses Click, so DoSetDir runs on a user toggle
            // and is not routed through DoDataChange.
            this.chkSetDir.Click += new EventHandler(action.DoSetDir);
        }
    }
}
