/*
 * Sets up a bill-editing window by looking up every toolbar button, menu item, header editor,
 * user-defined editor and the line grid by name. It then subscribes the form's lifecycle events
 * and the controls' events to BillCommissionPriceAction, which holds the behaviour. Most editors
 * report edits through one shared DoDataChange handler. Selections, focus loss, key presses and
 * button clicks each get their own handler. The save and audit commands reach the same handlers
 * from both a toolbar button and a popup menu item.
 */
using System;
using System.Windows;
using Galbenia.Windows.Controls;
using Grasp.IndustryTrade.Controls.CMControls;

namespace IndustryTradeClient.SaleManage.Bills
{
    public class BillCommissionPriceForm : Form
    {
        /// <summary>
        /// Each of these four buttons gets its own click handler in InitializeAction.
        /// </summary>
        internal CMToolButton btnNew;
        internal CMToolButton btnModify;
        internal CMToolButton btnCancel;
        internal CMToolButton btnDelete;
        internal CMToolButton btnSave;
        /// <summary>
        /// The popup menus and the view, interface and print controls are fetched but get no
        /// handlers in this class.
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
        internal CMToolMenuButton btnView;
        internal PopupMenu pmView;
        internal MenuItem meViewPrevBill;
        internal CMToolMenuButton btnIntfCommon;
        internal PopupMenu pmIntfBillMenu;
        internal CMToolPrintButton btnPrint;
        internal CMReportAction printAction;
        internal CMToolButton btnClose;
        internal CMTitleLable LbTitle;
        /// <summary>
        /// The images, the check box and the labels are only looked up here, and nothing in this
        /// class listens to them.
        /// </summary>
        internal Image imgAudit;
        internal Image imgBillMark;
        internal CheckBox ckbShowPopTip;
        internal Label lbPrintCount;
        internal DateEdit edtBillDate;
        internal ButtonEdit edtBillNumber;
        internal Label lbAuditor;
        /// <summary>
        /// Each of these selectors is wired twice: Change goes to the shared DoDataChange and
        /// SelectorSelected goes to a handler of its own.
        /// </summary>
        internal XWSelectorEdit edtBType;
        internal XWSelectorEdit edtEType;
        internal XWSelectorEdit edtDType;
        internal HBlock hbImgBtn1;
        internal XWSelectorEdit edtMType;
        internal XWSelectorEdit edtSummary;
        internal VBlock blkUserDefined;
        /// <summary>
        /// There are sixteen user-defined editors: 01 to 10 are SelectorEdit, 11 to 13 are DateEdit
        /// and 14 to 16 are NumberEdit, and all sixteen feed only DoDataChange.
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

        /// <summary>
        /// The lookups have to finish before the subscriptions, because each += reads a control
        /// field and a null field would throw NullReferenceException.
        /// </summary>
        protected override void InitializeAction()
        {
            btnNew = GetControl<CMToolButton>("btnNew");
            btnModify = GetControl<CMToolButton>("btnModify");
            btnCancel = GetControl<CMToolButton>("btnCancel");
            btnDelete = GetControl<CMToolButton>("btnDelete");
            btnSave = GetControl<CMToolButton>("btnSave");
            pmSaveBill = GetControl<PopupMenu>("pmSaveBill");
            meSaveBill = GetControl<MenuItem>("meSaveBill");
            meSaveToDraft = GetControl<MenuItem>("meSaveToDraft");
            btnAuditing = GetControl<CMToolButton>("btnAuditing");
            pmAuditBill = GetControl<PopupMenu>("pmAuditBill");
            meAuditBill = GetControl<MenuItem>("meAuditBill");
            meUnAuditBill = GetControl<MenuItem>("meUnAuditBill");
            meReAuditBill = GetControl<MenuItem>("meReAuditBill");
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

            // Any other action type makes this cast throw InvalidCastException, which leaves the
            // controls found but none of the handlers attached.
            BillCommissionPriceAction action = (BillCommissionPriceAction)Action;
            // The form's own Closing, Loading and Loaded events go to the action, so it takes part
            // in the whole lifetime of the form and not only in control events.
            Closing += action.DoFormCloseing;
            Loading += action.DoFormLoading;
            Loaded += action.DoFormLoaded;
            // Each += adds a subscription, so calling InitializeAction a second time would make
            // every handler run twice per event.
            btnNew.Click += action.DobtnNewClick;
            btnModify.Click += action.DobtnModifyClick;
            btnCancel.Click += action.DobtnCancelClick;
            btnDelete.Click += action.DobtnDeleteClick;
            // The toolbar Save button and the meSaveBill menu item run the same DobtnSaveClick,
            // while meSaveToDraft takes the separate DobtnSaveAsClick.
            btnSave.Click += action.DobtnSaveClick;
            meSaveBill.Click += action.DobtnSaveClick;
            meSaveToDraft.Click += action.DobtnSaveAsClick;
            // Auditing works the same way: btnAuditing and meAuditBill share DobtnAuditing, and
            // the unaudit and reaudit handlers are reached only from their menu items in this
            // class.
            btnAuditing.Click += action.DobtnAuditing;
            meAuditBill.Click += action.DobtnAuditing;
            meUnAuditBill.Click += action.DobtnUnAuditing;
            meReAuditBill.Click += action.DobtnReAuditing;
            btnLoadFromOther.Click += action.DobtnLoadFromOtherClick;
            btnClose.Click += action.DobtnCloseClick;
            // The bill date is watched both for edits and for focus loss, so the action can react
            // when the user leaves the field as well as on each change.
            edtBillDate.Change += action.DoDataChange;
            edtBillDate.LostFocus += action.DoBillDateLostFocus;
            edtBillNumber.Change += action.DoDataChange;
            // Clicking the button inside the bill-number editor runs DoedtBillNumberClick, while
            // typing into it reaches only DoDataChange.
            edtBillNumber.ButtonClick += action.DoedtBillNumberClick;
            edtBType.Change += action.DoDataChange;
            edtBType.SelectorSelected += action.DoBTypeSelected;
            edtEType.Change += action.DoDataChange;
            edtEType.SelectorSelected += action.DoETypeSelected;
            edtDType.Change += action.DoDataChange;
            edtDType.SelectorSelected += action.DoDTypeSelected;
            edtMType.Change += action.DoDataChange;
            edtMType.SelectorSelected += action.DoMTypeSelected;
            // The summary selector has no SelectorSelected handler, and its key presses go to
            // DoSummaryKeyDown instead.
            edtSummary.KeyDown += action.DoSummaryKeyDown;
            edtSummary.Change += action.DoDataChange;
            // A new user-defined editor is tracked the same way only if it gets both a lookup
            // above and a Change subscription here.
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
            // The grid lets the action step in before a cell enters edit mode, reports edits
            // through the same DoDataChange as the header, and hands its context menu to
            // DoContextMenu.
            MainGrid.CellBeginEdit += action.DoCellBeginEdit;
            MainGrid.Change += action.DoDataChange;
            MainGrid.ContextMenu += action.DoContextMenu;
        }

        public BillCommissionPriceForm()
        {
        }
    }
}
