/*
 * Connects the controls of a bill form's markup to one handler object, all in InitializeAction.
 * That method works in two phases. First, seventy typed GetControl lookups fill the fields by
 * name. Then the form's Action is cast once, and its methods are attached to form lifecycle
 * events, toolbar and menu clicks, editor Change and selection events, and three main-grid events.
 * Twenty-five editors, counting the main grid, report edits through the single shared DoDataChange
 * handler. Many looked-up controls get no handler here, among them the serial grid, the copy,
 * operation, view and interface menus, and the print pair.
 */
using System;
using Galbenia.Windows.Controls;
using Grasp.IndustryTrade.Controls.CMControls;

namespace IndustryTradeClient.StockManage.Bills
{
    /// <summary>
    /// Code-behind for the stock-out bill screen. The fields hold controls declared in the markup,
    /// and InitializeAction routes their events to BillFactStockOutLibAction, so this class holds
    /// no logic of its own.
    /// </summary>
    public class BillFactStockOutLibForm : Form
    {
        /// <summary>
        /// btnNew, btnModify, btnCancel, btnDelete and btnSave each map to a handler named after
        /// the button, such as DobtnNewClick. Renaming one of those methods on the action means
        /// changing its subscription in InitializeAction too.
        /// </summary>
        internal CMToolButton btnNew;

        internal CMToolButton btnModify;

        internal CMToolButton btnCancel;

        internal CMToolButton btnDelete;

        internal CMToolButton btnSave;

        /// <summary>
        /// The popup and its items are looked up separately from btnSave. Save and save-to-draft
        /// reach the action through different handlers.
        /// </summary>
        internal PopupMenu pmSaveBill;

        internal MenuItem meSaveBill;

        internal MenuItem meSaveToDraft;

        /// <summary>
        /// The toolbar button and meAuditBill share one handler, so both run the same audit path.
        /// Unaudit and re-audit have their own handlers.
        /// </summary>
        internal CMToolButton btnAuditing;

        /// <summary>
        /// pmAuditBill is fetched but never subscribed; only its three menu items carry handlers.
        /// </summary>
        internal PopupMenu pmAuditBill;

        internal MenuItem meAuditBill;

        internal MenuItem meUnAuditBill;

        internal MenuItem meReAuditBill;

        internal CMToolButton btnLoadFromOther;

        /// <summary>
        /// Clicking btnSerialNo reaches DobtnSerialNoClick. The similar imgBtnSerialNo and
        /// imgBtnSerialNoAdd declared near SerialGrid have no subscriptions in this class.
        /// </summary>
        internal CMToolButton btnSerialNo;

        /// <summary>
        /// The four build-bill menu items each get their own handler. The popup and button are
        /// fetched but have no events wired here.
        /// </summary>
        internal CMToolMenuButton btnBuildBill;

        internal PopupMenu pmnBuildBill;

        internal MenuItem pmiToBillSale;

        internal MenuItem pmiToBillLose;

        internal MenuItem pmiToBillOutLib;

        internal MenuItem pmiToBillCommission;

        /// <summary>
        /// btnCopyBill with pmCopyBill, btnOperation with pmOperation, and btnIntfCommon with
        /// pmIntfBillMenu are all looked up, but none of them gets a subscription in
        /// InitializeAction, so nothing in this class sets up what they do.
        /// </summary>
        internal CMToolMenuButton btnCopyBill;

        internal PopupMenu pmCopyBill;

        internal CMToolMenuButton btnOperation;

        internal PopupMenu pmOperation;

        internal CMToolMenuButton btnView;

        internal PopupMenu pmView;

        /// <summary>
        /// meViewPrevBill and meViewNextBill are MenuItem fields but receive no Click handler here,
        /// unlike the save, audit and build-bill items.
        /// </summary>
        internal MenuItem meViewPrevBill;

        internal MenuItem meViewNextBill;

        internal CMToolMenuButton btnIntfCommon;

        internal PopupMenu pmIntfBillMenu;

        /// <summary>
        /// btnPrint and printAction get no handlers in InitializeAction, so this class does not
        /// wire how printing starts.
        /// </summary>
        internal CMToolPrintButton btnPrint;

        internal CMReportAction printAction;

        internal CMToolButton btnClose;

        /// <summary>
        /// The lookup string "LbTitle" must match the markup name exactly, capital L included. The
        /// report forms name their title control lbTitle, in lower case.
        /// </summary>
        internal CMTitleLable LbTitle;

        /// <summary>
        /// imgAudit, imgBillMark, ckbShowPopTip and lbPrintCount are never subscribed, so toggling
        /// ckbShowPopTip raises nothing to the action through this class.
        /// </summary>
        internal Image imgAudit;

        internal Image imgBillMark;

        internal CheckBox ckbShowPopTip;

        internal Label lbPrintCount;

        internal DateEdit edtBillDate;

        internal ButtonEdit edtBillNumber;

        /// <summary>
        /// lbAuditor is looked up but has no handler; like lbPrintCount, it is only a label field
        /// here.
        /// </summary>
        internal Label lbAuditor;

        /// <summary>
        /// edtKType, edtEType, edtDType, edtMType and edtBType each pair Change with DoDataChange
        /// and SelectorSelected with a handler of their own, named by the field's letter, such as
        /// DoKTypeSelected.
        /// </summary>
        internal XWSelectorEdit edtKType;

        internal XWSelectorEdit edtEType;

        internal XWSelectorEdit edtDType;

        internal XWSelectorEdit edtMType;

        /// <summary>
        /// hbImgBtn1 is fetched into a field and used nowhere else in this class.
        /// </summary>
        internal HBlock hbImgBtn1;

        internal XWSelectorEdit edtBType;

        /// <summary>
        /// edtSummary has the same XWSelectorEdit type as the five selectors above.
        /// InitializeAction wires KeyDown and Change for it, but not SelectorSelected.
        /// </summary>
        internal XWSelectorEdit edtSummary;

        /// <summary>
        /// The sixteen custom fields keep a fixed type split: 01-10 are selectors, 11-13 dates and
        /// 14-16 numbers. Each field's GetControl type and the markup must agree.
        /// </summary>
        internal VBlock blkUserDefined;

        /// <summary>
        /// Fields 01 to 10 are SelectorEdit, yet only Change is subscribed for them. None of them
        /// gets a SelectorSelected handler, unlike the XWSelectorEdit fields above.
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

        internal CMXWGrid MainGrid;

        internal CMImageButton imgBtnSerialNo;

        internal CMImageButton imgBtnSerialNoAdd;

        internal CMXWGrid SerialGrid;

        /// <summary>
        /// The constructor is empty. Every field stays null until InitializeAction runs.
        /// </summary>
        public BillFactStockOutLibForm()
        {
        }

        /// <summary>
        /// DebuggerNonUserCode marks this method as non-user code, so with Just My Code enabled the
        /// debugger steps over it. The body must finish every lookup before it reads the Action,
        /// because each subscription afterwards dereferences a field filled in the first phase.
        /// </summary>
        [System.Diagnostics.DebuggerNonUserCode()]
        protected override void InitializeAction()
        {
            // The compiler does not compare these name strings with the markup, so a renamed
            // control is caught, if at all, only when the form runs.
            this.btnNew = this.GetControl<Grasp.IndustryTrade.Controls.CMControls.CMToolButton>("btnNew");
            this.btnModify = this.GetControl<Grasp.IndustryTrade.Controls.CMControls.CMToolButton>("btnModify");
            this.btnCancel = this.GetControl<Grasp.IndustryTrade.Controls.CMControls.CMToolButton>("btnCancel");
            this.btnDelete = this.GetControl<Grasp.IndustryTrade.Controls.CMControls.CMToolButton>("btnDelete");
            this.btnSave = this.GetControl<Grasp.IndustryTrade.Controls.CMControls.CMToolButton>("btnSave");
            this.pmSaveBill = this.GetControl<Galbenia.Windows.Controls.PopupMenu>("pmSaveBill");
            this.meSaveBill = this.GetControl<Galbenia.Windows.Controls.MenuItem>("meSaveBill");
            this.meSaveToDraft = this.GetControl<Galbenia.Windows.Controls.MenuItem>("meSaveToDraft");
            this.btnAuditing = this.GetControl<Grasp.IndustryTrade.Controls.CMControls.CMToolButton>("btnAuditing");
            this.pmAuditBill = this.GetControl<Galbenia.Windows.Controls.PopupMenu>("pmAuditBill");
            this.meAuditBill = this.GetControl<Galbenia.Windows.Controls.MenuItem>("meAuditBill");
            this.meUnAuditBill = this.GetControl<Galbenia.Windows.Controls.MenuItem>("meUnAuditBill");
            this.meReAuditBill = this.GetControl<Galbenia.Windows.Controls.MenuItem>("meReAuditBill");
            this.btnLoadFromOther = this.GetControl<Grasp.IndustryTrade.Controls.CMControls.CMToolButton>("btnLoadFromOther");
            this.btnSerialNo = this.GetControl<Grasp.IndustryTrade.Controls.CMControls.CMToolButton>("btnSerialNo");
            // btnBuildBill, btnCopyBill, btnOperation, btnView and btnIntfCommon are fetched as
            // CMToolMenuButton, not CMToolButton; each type argument follows the declared type of
            // its field.
            this.btnBuildBill = this.GetControl<Grasp.IndustryTrade.Controls.CMControls.CMToolMenuButton>("btnBuildBill");
            this.pmnBuildBill = this.GetControl<Galbenia.Windows.Controls.PopupMenu>("pmnBuildBill");
            this.pmiToBillSale = this.GetControl<Galbenia.Windows.Controls.MenuItem>("pmiToBillSale");
            this.pmiToBillLose = this.GetControl<Galbenia.Windows.Controls.MenuItem>("pmiToBillLose");
            this.pmiToBillOutLib = this.GetControl<Galbenia.Windows.Controls.MenuItem>("pmiToBillOutLib");
            this.pmiToBillCommission = this.GetControl<Galbenia.Windows.Controls.MenuItem>("pmiToBillCommission");
            this.btnCopyBill = this.GetControl<Grasp.IndustryTrade.Controls.CMControls.CMToolMenuButton>("btnCopyBill");
            this.pmCopyBill = this.GetControl<Galbenia.Windows.Controls.PopupMenu>("pmCopyBill");
            this.btnOperation = this.GetControl<Grasp.IndustryTrade.Controls.CMControls.CMToolMenuButton>("btnOperation");
            this.pmOperation = this.GetControl<Galbenia.Windows.Controls.PopupMenu>("pmOperation");
            this.btnView = this.GetControl<Grasp.IndustryTrade.Controls.CMControls.CMToolMenuButton>("btnView");
            this.pmView = this.GetControl<Galbenia.Windows.Controls.PopupMenu>("pmView");
            this.meViewPrevBill = this.GetControl<Galbenia.Windows.Controls.MenuItem>("meViewPrevBill");
            this.meViewNextBill = this.GetControl<Galbenia.Windows.Controls.MenuItem>("meViewNextBill");
            this.btnIntfCommon = this.GetControl<Grasp.IndustryTrade.Controls.CMControls.CMToolMenuButton>("btnIntfCommon");
            this.pmIntfBillMenu = this.GetControl<Galbenia.Windows.Controls.PopupMenu>("pmIntfBillMenu");
            this.btnPrint = this.GetControl<Grasp.IndustryTrade.Controls.CMControls.CMToolPrintButton>("btnPrint");
            this.printAction = this.GetControl<Grasp.IndustryTrade.Controls.CMControls.CMReportAction>("printAction");
            this.btnClose = this.GetControl<Grasp.IndustryTrade.Controls.CMControls.CMToolButton>("btnClose");
            this.LbTitle = this.GetControl<Grasp.IndustryTrade.Controls.CMControls.CMTitleLable>("LbTitle");
            this.imgAudit = this.GetControl<Galbenia.Windows.Controls.Image>("imgAudit");
            this.imgBillMark = this.GetControl<Galbenia.Windows.Controls.Image>("imgBillMark");
            this.ckbShowPopTip = this.GetControl<Galbenia.Windows.Controls.CheckBox>("ckbShowPopTip");
            this.lbPrintCount = this.GetControl<Galbenia.Windows.Controls.Label>("lbPrintCount");
            this.edtBillDate = this.GetControl<Galbenia.Windows.Controls.DateEdit>("edtBillDate");
            this.edtBillNumber = this.GetControl<Galbenia.Windows.Controls.ButtonEdit>("edtBillNumber");
            this.lbAuditor = this.GetControl<Galbenia.Windows.Controls.Label>("lbAuditor");
            this.edtKType = this.GetControl<Galbenia.Windows.Controls.XWSelectorEdit>("edtKType");
            this.edtEType = this.GetControl<Galbenia.Windows.Controls.XWSelectorEdit>("edtEType");
            this.edtDType = this.GetControl<Galbenia.Windows.Controls.XWSelectorEdit>("edtDType");
            this.edtMType = this.GetControl<Galbenia.Windows.Controls.XWSelectorEdit>("edtMType");
            this.hbImgBtn1 = this.GetControl<Galbenia.Windows.Controls.HBlock>("hbImgBtn1");
            this.edtBType = this.GetControl<Galbenia.Windows.Controls.XWSelectorEdit>("edtBType");
            this.edtSummary = this.GetControl<Galbenia.Windows.Controls.XWSelectorEdit>("edtSummary");
            this.blkUserDefined = this.GetControl<Galbenia.Windows.Controls.VBlock>("blkUserDefined");
            // Only the type argument differs across these sixteen calls. It steps from
            // SelectorEdit to DateEdit at 11 and to NumberEdit at 14, so moving a custom field to
            // another kind means changing its declaration and this argument together.
            this.edtUserDefined01 = this.GetControl<Galbenia.Windows.Controls.SelectorEdit>("edtUserDefined01");
            this.edtUserDefined02 = this.GetControl<Galbenia.Windows.Controls.SelectorEdit>("edtUserDefined02");
            this.edtUserDefined03 = this.GetControl<Galbenia.Windows.Controls.SelectorEdit>("edtUserDefined03");
            this.edtUserDefined04 = this.GetControl<Galbenia.Windows.Controls.SelectorEdit>("edtUserDefined04");
            this.edtUserDefined05 = this.GetControl<Galbenia.Windows.Controls.SelectorEdit>("edtUserDefined05");
            this.edtUserDefined06 = this.GetControl<Galbenia.Windows.Controls.SelectorEdit>("edtUserDefined06");
            this.edtUserDefined07 = this.GetControl<Galbenia.Windows.Controls.SelectorEdit>("edtUserDefined07");
            this.edtUserDefined08 = this.GetControl<Galbenia.Windows.Controls.SelectorEdit>("edtUserDefined08");
            this.edtUserDefined09 = this.GetControl<Galbenia.Windows.Controls.SelectorEdit>("edtUserDefined09");
            this.edtUserDefined10 = this.GetControl<Galbenia.Windows.Controls.SelectorEdit>("edtUserDefined10");
            this.edtUserDefined11 = this.GetControl<Galbenia.Windows.Controls.DateEdit>("edtUserDefined11");
            this.edtUserDefined12 = this.GetControl<Galbenia.Windows.Controls.DateEdit>("edtUserDefined12");
            this.edtUserDefined13 = this.GetControl<Galbenia.Windows.Controls.DateEdit>("edtUserDefined13");
            this.edtUserDefined14 = this.GetControl<Galbenia.Windows.Controls.NumberEdit>("edtUserDefined14");
            this.edtUserDefined15 = this.GetControl<Galbenia.Windows.Controls.NumberEdit>("edtUserDefined15");
            this.edtUserDefined16 = this.GetControl<Galbenia.Windows.Controls.NumberEdit>("edtUserDefined16");
            // MainGrid and SerialGrid are both CMXWGrid, so only the name strings tell them apart.
            // Swapping the strings would still compile, but it would attach the main-grid handlers
            // to the serial grid.
            this.MainGrid = this.GetControl<Grasp.IndustryTrade.Controls.CMControls.CMXWGrid>("MainGrid");
            this.imgBtnSerialNo = this.GetControl<Grasp.IndustryTrade.Controls.CMControls.CMImageButton>("imgBtnSerialNo");
            this.imgBtnSerialNoAdd = this.GetControl<Grasp.IndustryTrade.Controls.CMControls.CMImageButton>("imgBtnSerialNoAdd");
            this.SerialGrid = this.GetControl<Grasp.IndustryTrade.Controls.CMControls.CMXWGrid>("SerialGrid");
            // The cast requires the form's Action to be a BillFactStockOutLibAction, otherwise it
            // throws. It comes after all lookups because every subscription below dereferences
            // those fields.
            BillFactStockOutLibAction action = ((BillFactStockOutLibAction)(this.Action));
            // Form lifecycle events go to the action before any control events, so closing can be
            // cancelled through CancelEventArgs.
            this.Closing += new System.EventHandler<System.ComponentModel.CancelEventArgs>(action.DoFormCloseing);
            // The Closing handler above is spelled DoFormCloseing, and that is the name to search
            // for in the action. Loading and Loaded go to two separate methods.
            this.Loading += new System.EventHandler(action.DoFormLoading);
            this.Loaded += new System.EventHandler(action.DoFormLoaded);
            // Each += adds a delegate without removing earlier ones. If this method ran twice on
            // one form, every click would call its handler twice.
            this.btnNew.Click += new System.EventHandler(action.DobtnNewClick);
            this.btnModify.Click += new System.EventHandler(action.DobtnModifyClick);
            this.btnCancel.Click += new System.EventHandler(action.DobtnCancelClick);
            this.btnDelete.Click += new System.EventHandler(action.DobtnDeleteClick);
            this.btnSave.Click += new System.EventHandler(action.DobtnSaveClick);
            // Both the save button and the save menu item use DobtnSaveClick, so a change to
            // saving must keep both entry points working.
            this.meSaveBill.Click += new System.EventHandler(action.DobtnSaveClick);
            // Draft saving goes to DobtnSaveAsClick, whose name does not contain "Draft"; search
            // by that name when tracing draft saves.
            this.meSaveToDraft.Click += new System.EventHandler(action.DobtnSaveAsClick);
            this.btnAuditing.Click += new System.EventHandler(action.DobtnAuditing);
            this.meAuditBill.Click += new System.EventHandler(action.DobtnAuditing);
            this.meUnAuditBill.Click += new System.EventHandler(action.DobtnUnAuditing);
            this.meReAuditBill.Click += new System.EventHandler(action.DobtnReAuditing);
            this.btnLoadFromOther.Click += new System.EventHandler(action.DobtnLoadFromOtherClick);
            this.btnSerialNo.Click += new System.EventHandler(action.DobtnSerialNoClick);
            this.pmiToBillSale.Click += new System.EventHandler(action.DopmiToBillSaleClick);
            this.pmiToBillLose.Click += new System.EventHandler(action.DopmiToBillLoseClick);
            // The handler names for these two items drop "To": pmiToBillOutLib goes to
            // DopmiBillOutLibClick and pmiToBillCommission to DopmiBillCommissionClick.
            this.pmiToBillOutLib.Click += new System.EventHandler(action.DopmiBillOutLibClick);
            this.pmiToBillCommission.Click += new System.EventHandler(action.DopmiBillCommissionClick);
            // Clicking btnClose calls DobtnCloseClick, a different method from DoFormCloseing,
            // which handles the form's Closing event.
            this.btnClose.Click += new System.EventHandler(action.DobtnCloseClick);
            // Almost every editable control, the main grid included, reports edits through the
            // shared DoDataChange. A new input field needs the same subscription or its edits go
            // unnoticed by that handler.
            this.edtBillDate.Change += new System.EventHandler(action.DoDataChange);
            // The bill date uses LostFocus as well as Change, so the action can react once editing
            // of the date is finished.
            this.edtBillDate.LostFocus += new System.EventHandler(action.DoBillDateLostFocus);
            this.edtBillNumber.Change += new System.EventHandler(action.DoDataChange);
            // Typing in the bill number counts as a data change. The button part of the same
            // editor raises ButtonClick, which goes to DoedtBillNumberClick.
            this.edtBillNumber.ButtonClick += new System.EventHandler(action.DoedtBillNumberClick);
            this.edtKType.Change += new System.EventHandler(action.DoDataChange);
            // The selector fields raise SelectorSelected in addition to Change, and each one has
            // its own handler.
            this.edtKType.SelectorSelected += new System.EventHandler<Galbenia.Windows.Controls.SelectorSelectedEventArgs>(action.DoKTypeSelected);
            this.edtEType.Change += new System.EventHandler(action.DoDataChange);
            this.edtEType.SelectorSelected += new System.EventHandler<Galbenia.Windows.Controls.SelectorSelectedEventArgs>(action.DoETypeSelected);
            this.edtDType.Change += new System.EventHandler(action.DoDataChange);
            this.edtDType.SelectorSelected += new System.EventHandler<Galbenia.Windows.Controls.SelectorSelectedEventArgs>(action.DoDTypeSelected);
            this.edtMType.Change += new System.EventHandler(action.DoDataChange);
            this.edtMType.SelectorSelected += new System.EventHandler<Galbenia.Windows.Controls.SelectorSelectedEventArgs>(action.DoMTypeSelected);
            this.edtBType.Change += new System.EventHandler(action.DoDataChange);
            this.edtBType.SelectorSelected += new System.EventHandler<Galbenia.Windows.Controls.SelectorSelectedEventArgs>(action.DoBTypeSelected);
            // Only the summary selector forwards KeyDown to the action.
            this.edtSummary.KeyDown += new System.EventHandler<System.Windows.Input.KeyEventArgs>(action.DoSummaryKeyDown);
            this.edtSummary.Change += new System.EventHandler(action.DoDataChange);
            // Together with the eight header editors and MainGrid, these sixteen custom fields
            // bring the DoDataChange subscribers to 25, which is 8 + 16 + 1. The plain
            // EventHandler signature hands the handler the sender so it can tell which control
            // changed.
            this.edtUserDefined01.Change += new System.EventHandler(action.DoDataChange);
            this.edtUserDefined02.Change += new System.EventHandler(action.DoDataChange);
            this.edtUserDefined03.Change += new System.EventHandler(action.DoDataChange);
            this.edtUserDefined04.Change += new System.EventHandler(action.DoDataChange);
            this.edtUserDefined05.Change += new System.EventHandler(action.DoDataChange);
            this.edtUserDefined06.Change += new System.EventHandler(action.DoDataChange);
            this.edtUserDefined07.Change += new System.EventHandler(action.DoDataChange);
            this.edtUserDefined08.Change += new System.EventHandler(action.DoDataChange);
            this.edtUserDefined09.Change += new System.EventHandler(action.DoDataChange);
            this.edtUserDefined10.Change += new System.EventHandler(action.DoDataChange);
            this.edtUserDefined11.Change += new System.EventHandler(action.DoDataChange);
            this.edtUserDefined12.Change += new System.EventHandler(action.DoDataChange);
            this.edtUserDefined13.Change += new System.EventHandler(action.DoDataChange);
            this.edtUserDefined14.Change += new System.EventHandler(action.DoDataChange);
            this.edtUserDefined15.Change += new System.EventHandler(action.DoDataChange);
            this.edtUserDefined16.Change += new System.EventHandler(action.DoDataChange);
            // The main grid also sends cell-begin-edit and context-menu events. The serial grid
            // and the image buttons get no handlers here.
            this.MainGrid.CellBeginEdit += new System.EventHandler<Galbenia.Windows.Controls.DataGridCellBeginEditEventArgs>(action.DoCellBeginEdit);
            this.MainGrid.Change += new System.EventHandler(action.DoDataChange);
            this.MainGrid.ContextMenu += new System.EventHandler<Galbenia.Windows.Controls.DataGridContextMenuEventArgs>(action.DoContextMenu);
        }
    }
}
