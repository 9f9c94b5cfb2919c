/*
 * Connects a sale invoice bill form's named layout controls to typed fields and routes their
 * events to a BillSaleInvoiceAction. InitializeAction does two things in order: it looks up each
 * control by name with GetControl, then casts the form's Action and subscribes its handlers. The
 * fields must be filled before subscribing, because each `+=` reads a field and would fail on
 * null. Edits to header fields, user-defined fields and the grid all go to one shared DoDataChange
 * handler, while lifecycle, button and selector events get their own handlers.
 */
using System;
using System.Windows;
using Galbenia.Windows.Controls;
using Grasp.IndustryTrade.Controls.CMControls;
namespace IndustryTradeClient.SaleManage.Bills
{
    /// <summary>
    /// Holds only control references and event wiring. All responses to user input are in the
    /// action's handlers.
    /// </summary>
    public class BillSaleInvoiceForm : Form
    {
        /// <summary>
        /// Toolbar buttons. Each is null until InitializeAction assigns it.
        /// </summary>
        internal CMToolButton btnNew;
        internal CMToolButton btnModify;
        internal CMToolButton btnCancel;
        internal CMToolButton btnDelete;
        internal CMToolButton btnSave;
        internal CMToolButton btnLoadFromOther;
        internal CMToolMenuButton btnView;
        /// <summary>
        /// The view popup menu and its previous-bill item are looked up, but this form attaches no
        /// handlers to them.
        /// </summary>
        internal PopupMenu pmView;
        internal MenuItem meViewPrevBill;
        /// <summary>
        /// These interface-menu and print controls are also looked up without any handlers attached
        /// here.
        /// </summary>
        internal CMToolMenuButton btnIntfCommon;
        internal PopupMenu pmIntfBillMenu;
        internal CMToolPrintButton btnPrint;
        internal CMReportAction printAction;
        internal CMToolButton btnClose;
        internal CMTitleLable LbTitle;
        /// <summary>
        /// Status images, the pop-tip checkbox and the labels are looked up but get no event
        /// subscriptions in this form.
        /// </summary>
        internal Image imgAudit;
        internal Image imgBillMark;
        internal CheckBox ckbShowPopTip;
        internal Label lbPrintCount;
        internal DateEdit edtBillDate;
        internal ButtonEdit edtBillNumber;
        internal Label lbAuditor;
        /// <summary>
        /// Header selectors. Each one reports edits to DoDataChange and its selection to a handler
        /// of its own.
        /// </summary>
        internal XWSelectorEdit edtBType;
        internal XWSelectorEdit edtEType;
        internal XWSelectorEdit edtDType;
        internal CMTextEdit lbInvoiceMode;
        /// <summary>
        /// The invoice total is an editable number field, so changing it also goes through
        /// DoDataChange.
        /// </summary>
        internal NumberEdit invoiceTotal;
        internal TextEdit edtRelationBillNo;
        internal HBlock hbImgBtn1;
        internal XWSelectorEdit edtMType;
        internal XWSelectorEdit edtSummary;
        /// <summary>
        /// Container for the sixteen user-defined editors: 01–10 are selectors, 11–13 are dates and
        /// 14–16 are numbers. Only their Change events are wired.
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
        /// Detail grid and two extra buttons. These are assigned last and wired at the end of
        /// InitializeAction.
        /// </summary>
        internal CMXWGrid MainGrid;
        internal Button btnAuto;
        internal Button btnReJie;

        /// <summary>
        /// Empty by design. Control references are set only in InitializeAction, so the fields must
        /// not be used before that runs.
        /// </summary>
        public BillSaleInvoiceForm()
        {
            
        }

        #region 窗体加载
        /// <summary>
        /// Runs as a single pass: assign every field first, then attach handlers. Changing this
        /// order would leave fields null when their events are subscribed.
        /// </summary>
        protected override void InitializeAction()
        {
            // Each name string must match the control's name in the layout, and the type argument
            // must fit that control.
            btnNew = GetControl<CMToolButton>("btnNew");
            btnModify = GetControl<CMToolButton>("btnModify");
            btnCancel = GetControl<CMToolButton>("btnCancel");
            btnDelete = GetControl<CMToolButton>("btnDelete");
            btnSave = GetControl<CMToolButton>("btnSave");
            btnLoadFromOther = GetControl<CMToolButton>("btnLoadFromOther");
            btnView = GetControl<CMToolMenuButton>("btnView");
            pmView = GetControl<PopupMenu>("pmView");
            meViewPrevBill = GetControl<MenuItem>("meViewPrevBill");
            btnIntfCommon = GetControl<CMToolMenuButton>("btnIntfCommon");
            pmIntfBillMenu = GetControl<PopupMenu>("pmIntfBillMenu");
            btnPrint = GetControl<CMToolPrintButton>("btnPrint");
            printAction = GetControl<CMReportAction>("printAction");
            btnClose = GetControl<CMToolButton>("btnClose");
            LbTitle = GetControl<CMTitleLable>("LbTitle");
            imgAudit = GetControl<Image>("imgAudit");
            imgBillMark = GetControl<Image>("imgBillMark");
            ckbShowPopTip = GetControl<CheckBox>("ckbShowPopTip");
            lbPrintCount = GetControl<Label>("lbPrintCount");
            edtBillDate = GetControl<DateEdit>("edtBillDate");
            edtBillNumber = GetControl<ButtonEdit>("edtBillNumber");
            lbAuditor = GetControl<Label>("lbAuditor");
            edtBType = GetControl<XWSelectorEdit>("edtBType");
            edtEType = GetControl<XWSelectorEdit>("edtEType");
            edtDType = GetControl<XWSelectorEdit>("edtDType");
            lbInvoiceMode = GetControl<CMTextEdit>("lbInvoiceMode");
            invoiceTotal = GetControl<NumberEdit>("invoiceTotal");
            edtRelationBillNo = GetControl<TextEdit>("edtRelationBillNo");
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
            btnAuto = GetControl<Button>("btnAuto");
            btnReJie = GetControl<Button>("btnReJie");
            // Action must be a BillSaleInvoiceAction or a subclass, or this cast throws
            // InvalidCastException. If Action is null, the first subscription below fails instead.
            BillSaleInvoiceAction action = (BillSaleInvoiceAction)Action;

            // Form lifecycle events are handled by the action, so closing, loading and post-load
            // logic all live there.
            Closing += action.DoFormCloseing;
            Loading += action.DoFormLoading;
            Loaded += action.DoFormLoaded;

            // Each toolbar button gets its own click handler. Only these seven buttons are wired.
            btnNew.Click += action.DobtnNewClick;
            btnModify.Click += action.DobtnModifyClick;
            btnCancel.Click += action.DobtnCancelClick;
            btnDelete.Click += action.DobtnDeleteClick;
            btnSave.Click += action.DobtnSaveClick;
            btnLoadFromOther.Click += action.DobtnLoadFromOtherClick;
            btnClose.Click += action.DobtnCloseClick;
            // The bill date reports edits through the shared change handler and also gets a
            // separate check when it loses focus.
            edtBillDate.Change += action.DoDataChange;
            edtBillDate.LostFocus += action.DoBillDateLostFocus;
            edtBillNumber.Change += action.DoDataChange;
            
            // The bill-number editor's button triggers a dedicated action, separate from typing in
            // the field.
            edtBillNumber.ButtonClick += action.DoedtBillNumberClick;
            edtBType.Change += action.DoDataChange;
            // For the BType selector, SelectorInit runs before selection to set up the selector,
            // and SelectorSelected handles the chosen item afterward.
            edtBType.SelectorInit += action.DoBtypeSelectorInit;
            edtBType.SelectorSelected += action.DoBTypeSelected;
            edtEType.Change += action.DoDataChange;
            edtEType.SelectorSelected += action.DoETypeSelected;
            edtDType.Change += action.DoDataChange;
            edtDType.SelectorSelected += action.DoDTypeSelected;
            // Total and relation bill number take part only in change tracking.
            invoiceTotal.Change += action.DoDataChange ;
            edtRelationBillNo.Change += action.DoDataChange;
            edtMType.Change += action.DoDataChange;
            edtMType.SelectorSelected += action.DoMTypeSelected;
           
            // The summary selector also handles raw key presses, on top of the shared change
            // handler.
            edtSummary.KeyDown += action.DoSummaryKeyDown;
            edtSummary.Change += action.DoDataChange;
            // All sixteen user-defined editors share DoDataChange, whatever editor type they are.
            // Any new user-defined field needs its own line here.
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

            // The grid has handlers for edit start, content change and context-menu requests. Its
            // Change also feeds the shared DoDataChange.
            MainGrid.CellBeginEdit += action.DoCellBeginEdit;
            MainGrid.Change += action.DoDataChange;
            MainGrid.ContextMenu += action.DoContextMenu;
            // The two extra buttons are wired last, after the grid.
            btnAuto.Click += action.DobtnAutoClick;
            btnReJie.Click +=action.DobtnReJieClick;
        }
        #endregion


    }
}
