/*
 * Wires a bill-editing window for splitting and allotting expenses to a
 * BillSplitExpenseAllotAction. InitializeAction runs in two phases: it first resolves every named
 * control into a field, then casts Action and attaches handlers. The controls are toolbar buttons
 * with their popup menu items, header editors, sixteen user-defined editors and two detail grids.
 * Save, audit and allot commands reach the action through buttons or menu items. Every editor and
 * both grids raise Change into the single DoDataChange handler, so the action sees any edit to the
 * bill in one place, while some header selectors and both grids add dedicated handlers beside it.
 */
using Galbenia.Windows.Controls;
using System;
using Grasp.IndustryTrade.Controls.CMControls;

namespace IndustryTradeClient.StockManage.Bills
{
    public class BillSplitExpenseAllotForm : Form
    {
        internal CMToolButton btnNew;
        internal CMToolButton btnModify;
        internal CMToolButton btnCancel;
        internal CMToolButton btnDelete;
        internal CMToolButton btnSave;
        /// <summary>
        /// The popup menus are held in fields, but only their MenuItem entries get Click handlers
        /// below.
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
        internal CMToolMenuButton btnAllot;
        internal PopupMenu pmAllot;
        internal MenuItem meQtyApportion;
        internal MenuItem meStuffApportion;
        internal MenuItem meReJie;
        internal CMToolMenuButton btnView;
        internal PopupMenu pmView;
        internal MenuItem meViewVoucher;
        internal MenuItem meViewPrevBill;
        internal CMToolMenuButton btnIntfCommon;
        internal PopupMenu pmIntfBillMenu;
        internal CMToolPrintButton btnPrint;
        internal CMReportAction printAction;
        internal CMToolButton btnClose;
        internal CMTitleLable LbTitle;
        internal Image imgAudit;
        internal Image imgBillMark;
        internal CheckBox ckbShowPopTip;
        internal Label lbPrintCount;
        internal DateEdit edtBillDate;
        internal ButtonEdit edtBillNumber;
        internal Label lbAuditor;
        internal XWSelectorEdit edtEType;
        internal XWSelectorEdit edtDType;
        internal XWSelectorEdit edtMType;
        internal HBlock hbImgBtn1;
        internal XWSelectorEdit edtSummary;
        /// <summary>
        /// Holds the sixteen user-defined editors: 01 to 10 are selectors, 11 to 13 dates and 14 to
        /// 16 numbers. All sixteen must appear in the array in InitializeAction to receive the
        /// shared change handler.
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
        internal CMXWGrid MainGrid;
        internal CMXWGrid OtherGrid;

        public BillSplitExpenseAllotForm()
        {
        }

        /// <summary>
        /// Every control is resolved before the subscription block, since each += dereferences a
        /// field. A field left null by a failed lookup would throw NullReferenceException there.
        /// </summary>
        protected override void InitializeAction()
        {
            // toolbar and menus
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
            btnAllot = GetControl<CMToolMenuButton>("btnAllot");
            pmAllot = GetControl<PopupMenu>("pmAllot");
            meQtyApportion = GetControl<MenuItem>("meQtyApportion");
            meStuffApportion = GetControl<MenuItem>("meStuffApportion");
            meReJie = GetControl<MenuItem>("meReJie");
            btnView = GetControl<CMToolMenuButton>("btnView");
            pmView = GetControl<PopupMenu>("pmView");
            meViewVoucher = GetControl<MenuItem>("meViewVoucher");
            meViewPrevBill = GetControl<MenuItem>("meViewPrevBill");
            btnIntfCommon = GetControl<CMToolMenuButton>("btnIntfCommon");
            pmIntfBillMenu = GetControl<PopupMenu>("pmIntfBillMenu");
            btnPrint = GetControl<CMToolPrintButton>("btnPrint");
            printAction = GetControl<CMReportAction>("printAction");
            btnClose = GetControl<CMToolButton>("btnClose");

            // bill header
            LbTitle = GetControl<CMTitleLable>("LbTitle");
            imgAudit = GetControl<Image>("imgAudit");
            imgBillMark = GetControl<Image>("imgBillMark");
            ckbShowPopTip = GetControl<CheckBox>("ckbShowPopTip");
            lbPrintCount = GetControl<Label>("lbPrintCount");
            edtBillDate = GetControl<DateEdit>("edtBillDate");
            edtBillNumber = GetControl<ButtonEdit>("edtBillNumber");
            lbAuditor = GetControl<Label>("lbAuditor");
            edtEType = GetControl<XWSelectorEdit>("edtEType");
            edtDType = GetControl<XWSelectorEdit>("edtDType");
            edtMType = GetControl<XWSelectorEdit>("edtMType");
            hbImgBtn1 = GetControl<HBlock>("hbImgBtn1");
            edtSummary = GetControl<XWSelectorEdit>("edtSummary");

            // user-defined fields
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

            // detail grids
            MainGrid = GetControl<CMXWGrid>("MainGrid");
            OtherGrid = GetControl<CMXWGrid>("OtherGrid");

            // The cast throws InvalidCastException if Action is any other type. Every handler
            // below is a method on this one instance, so they all act on the same action object.
            BillSplitExpenseAllotAction action = (BillSplitExpenseAllotAction)Action;
            // Of the forms shown, only this one also subscribes to Closing, besides Loading and
            // Loaded.
            Closing += action.DoFormCloseing;
            Loading += action.DoFormLoading;
            Loaded += action.DoFormLoaded;

            btnNew.Click += action.DobtnNewClick;
            btnModify.Click += action.DobtnModifyClick;
            btnCancel.Click += action.DobtnCancelClick;
            btnDelete.Click += action.DobtnDeleteClick;
            // btnSave and meSaveBill share DobtnSaveClick, so the plain button and the menu's save
            // entry run the same code. meSaveToDraft goes to a separate save-as handler.
            btnSave.Click += action.DobtnSaveClick;
            meSaveBill.Click += action.DobtnSaveClick;
            meSaveToDraft.Click += action.DobtnSaveAsClick;
            // btnAuditing and meAuditBill likewise both run DobtnAuditing, while un-audit and
            // re-audit exist only as menu items.
            btnAuditing.Click += action.DobtnAuditing;
            meAuditBill.Click += action.DobtnAuditing;
            meUnAuditBill.Click += action.DobtnUnAuditing;
            meReAuditBill.Click += action.DobtnReAuditing;
            btnLoadFromOther.Click += action.DobtnLoadFromOtherClick;
            // Each of the allot menu's three entries has its own handler. btnAllot itself gets no
            // Click handler here.
            meQtyApportion.Click += action.DoQtyAllot;
            meStuffApportion.Click += action.DoStuffAllot;
            meReJie.Click += action.DobtnReJieClick;
            meViewVoucher.Click += action.DobtnViewVoucherClick;
            btnClose.Click += action.DobtnCloseClick;

            // Each header editor feeds DoDataChange on Change. Extra events add field-specific
            // handling on top, such as DoBillDateLostFocus when the date editor loses focus, or
            // the SelectorSelected handlers after a pick.
            edtBillDate.Change += action.DoDataChange;
            edtBillDate.LostFocus += action.DoBillDateLostFocus;
            edtBillNumber.Change += action.DoDataChange;
            edtBillNumber.ButtonClick += action.DoedtBillNumberClick;
            edtEType.Change += action.DoDataChange;
            edtEType.SelectorSelected += action.DoETypeSelected;
            edtDType.Change += action.DoDataChange;
            // edtDType is the only selector here that also subscribes to SelectorInit.
            edtDType.SelectorInit += action.DoDtypeSelectorInit;
            edtDType.SelectorSelected += action.DoDTypeSelected;
            edtMType.Change += action.DoDataChange;
            edtMType.SelectorSelected += action.DoMTypeSelected;
            // edtSummary gets a KeyDown handler rather than a SelectorSelected one.
            edtSummary.KeyDown += action.DoSummaryKeyDown;
            edtSummary.Change += action.DoDataChange;

            // EditBase is the common type that lets SelectorEdit, DateEdit and NumberEdit share
            // one array, and Change must be declared on it for the loop to compile. A new
            // user-defined editor receives DoDataChange only if it is added to this list.
            EditBase[] userDefinedEdits =
            {
                edtUserDefined01, edtUserDefined02, edtUserDefined03, edtUserDefined04,
                edtUserDefined05, edtUserDefined06, edtUserDefined07, edtUserDefined08,
                edtUserDefined09, edtUserDefined10, edtUserDefined11, edtUserDefined12,
                edtUserDefined13, edtUserDefined14, edtUserDefined15, edtUserDefined16
            };
            foreach (EditBase edit in userDefinedEdits)
            {
                edit.Change += action.DoDataChange;
            }

            // The grids share DoDataChange and DoContextMenu but have separate CellBeginEdit
            // handlers. Per-grid editing rules therefore live in DoMainGridCellBeginEdit and
            // DoOtherGridCellBeginEdit.
            MainGrid.CellBeginEdit += action.DoMainGridCellBeginEdit;
            MainGrid.Change += action.DoDataChange;
            MainGrid.ContextMenu += action.DoContextMenu;
            OtherGrid.CellBeginEdit += action.DoOtherGridCellBeginEdit;
            OtherGrid.Change += action.DoDataChange;
            OtherGrid.ContextMenu += action.DoContextMenu;
        }
    }
}
