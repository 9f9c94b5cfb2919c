/*
 * Connects a bill-editing form to its action object, which holds the behaviour. InitializeAction
 * first fills each control field by looking up a control of the given type and name. It then casts
 * the form's Action to BillOtherPayMentAction and subscribes that action's handlers to the form's
 * lifecycle events, toolbar buttons, menu items, header editors and the detail grid. Every
 * editor's Change event goes to one shared DoDataChange handler. Selection, focus, key and
 * grid-specific events each get their own handler.
 */
namespace IndustryTradeClient.CAManage.Bills
{
    using System;
    using System.Windows;
    using System.Windows.Controls;
    using Galbenia.Windows.Controls;
    using Grasp.IndustryTrade.Controls;
    using Grasp.IndustryTrade.Controls.CMControls;

    public class BillOtherPayMentForm : Form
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
        internal CMToolMenuButton btnCopyBill;
        internal PopupMenu pmCopyBill;
        internal CMToolMenuButton btnView;
        internal PopupMenu pmView;
        internal Galbenia.Windows.Controls.MenuItem meViewVoucher;
        internal CMToolMenuButton btnIntfCommon;
        internal PopupMenu pmIntfBillMenu;
        internal CMToolPrintButton btnPrint;
        internal CMReportAction printAction;
        internal CMToolButton btnClose;
        internal CMTitleLable LbTitle;
        internal Galbenia.Windows.Controls.Image imgAudit;
        internal Galbenia.Windows.Controls.Image imgBillMark;
        internal Galbenia.Windows.Controls.CheckBox ckbShowPopTip;
        internal Galbenia.Windows.Controls.Label lbPrintCount;
        internal DateEdit edtBillDate;
        internal ButtonEdit edtBillNumber;
        internal Galbenia.Windows.Controls.Label lbAuditor;
        internal XWSelectorEdit edtBType;
        internal XWSelectorEdit edtEType;
        internal XWSelectorEdit edtDType;
        internal HBlock hbImgBtn1;
        internal XWSelectorEdit edtMType;
        internal XWSelectorEdit edtSummary;
        internal VBlock blkUserDefined;
        /// <summary>
        /// Sixteen user-defined editors: 01 to 10 are selector edits, 11 to 13 are date edits and
        /// 14 to 16 are number edits. InitializeAction routes each one's Change event to
        /// DoDataChange.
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
        internal XWSelectorEdit edtAccount;
        internal NumberEdit edtAccountTotal;

        /// <summary>
        /// The constructor does no work; the control fields are filled in InitializeAction, not
        /// here.
        /// </summary>
        public BillOtherPayMentForm()
        {
        }

        /// <summary>
        /// DebuggerNonUserCode makes the debugger step over this method, so breakpoints for this
        /// behaviour belong in the action's handlers.
        /// </summary>
        [System.Diagnostics.DebuggerNonUserCode]
        protected override void InitializeAction()
        {
            // Each lookup passes the exact control name and the expected control type. Renaming a
            // control in the layout, or changing its kind, means changing the matching string and
            // type argument here. These lookups must come before the subscriptions below, because
            // those dereference the fields.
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
            btnCopyBill = GetControl<CMToolMenuButton>("btnCopyBill");
            pmCopyBill = GetControl<PopupMenu>("pmCopyBill");
            btnView = GetControl<CMToolMenuButton>("btnView");
            pmView = GetControl<PopupMenu>("pmView");
            meViewVoucher = GetControl<Galbenia.Windows.Controls.MenuItem>("meViewVoucher");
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
            edtAccount = GetControl<XWSelectorEdit>("edtAccount");
            edtAccountTotal = GetControl<NumberEdit>("edtAccountTotal");

            // The explicit cast requires this form's Action to be a BillOtherPayMentAction; any
            // other type throws InvalidCastException. A null Action leaves action null, so the
            // first += throws NullReferenceException.
            BillOtherPayMentAction action = (BillOtherPayMentAction)this.Action;
            // Handlers are added with +=, so running this method a second time would attach each
            // handler twice and run it twice per event.
            this.Closing += action.DoFormCloseing;
            this.Loading += action.DoFormLoading;
            this.Loaded += action.DoFormLoaded;
            btnNew.Click += action.DobtnNewClick;
            btnModify.Click += action.DobtnModifyClick;
            btnCancel.Click += action.DobtnCancelClick;
            btnDelete.Click += action.DobtnDeleteClick;
            // btnSave and the meSaveBill menu item share DobtnSaveClick, so both perform the same
            // save. meSaveToDraft goes to the separate DobtnSaveAsClick.
            btnSave.Click += action.DobtnSaveClick;
            meSaveBill.Click += action.DobtnSaveClick;
            meSaveToDraft.Click += action.DobtnSaveAsClick;
            // btnAuditing and meAuditBill likewise share DobtnAuditing, while un-audit and
            // re-audit each have a handler of their own.
            btnAuditing.Click += action.DobtnAuditing;
            meAuditBill.Click += action.DobtnAuditing;
            meUnAuditBill.Click += action.DobtnUnAuditing;
            meReAuditBill.Click += action.DobtnReAuditing;
            // meViewVoucher is the only view-menu item wired here. btnView, btnCopyBill,
            // btnIntfCommon, their popup menus, btnPrint and printAction are looked up above but
            // get no handlers in this method.
            meViewVoucher.Click += action.DobtnViewVoucherClick;
            btnClose.Click += action.DobtnCloseClick;
            // Header edits report through the shared DoDataChange. The bill date also runs
            // DoBillDateLostFocus when the editor loses focus.
            edtBillDate.Change += action.DoDataChange;
            edtBillDate.LostFocus += action.DoBillDateLostFocus;
            edtBillNumber.Change += action.DoDataChange;
            // edtBillNumber is a ButtonEdit; its button's ButtonClick has a handler separate from
            // the text-change handler.
            edtBillNumber.ButtonClick += action.DoedtBillNumberClick;
            // Each selector edit gets two subscriptions: Change goes to the shared DoDataChange,
            // and SelectorSelected goes to a handler specific to that selector.
            edtBType.Change += action.DoDataChange;
            edtBType.SelectorSelected += action.DoBTypeSelected;
            edtEType.Change += action.DoDataChange;
            edtEType.SelectorSelected += action.DoETypeSelected;
            edtDType.Change += action.DoDataChange;
            edtDType.SelectorSelected += action.DoDTypeSelected;
            edtMType.Change += action.DoDataChange;
            edtMType.SelectorSelected += action.DoMTypeSelected;
            // edtSummary gets a KeyDown handler instead of a SelectorSelected handler, plus the
            // usual Change subscription.
            edtSummary.KeyDown += action.DoSummaryKeyDown;
            edtSummary.Change += action.DoDataChange;
            // A new editor added to this form would follow the same pattern as these sixteen and
            // subscribe its Change event to DoDataChange.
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
            // The grid has four subscriptions: CellBeginEdit before a cell is edited, Change into
            // the shared DoDataChange, ContextMenu, and SummaryChanged.
            MainGrid.CellBeginEdit += action.DoCellBeginEdit;
            MainGrid.Change += action.DoDataChange;
            MainGrid.ContextMenu += action.DoContextMenu;
            MainGrid.SummaryChanged += action.DoSummaryChanged;
            // The account selector and the account total are subscribed only for value changes,
            // with no selection handler.
            edtAccount.Change += action.DoDataChange;
            edtAccountTotal.Change += action.DoDataChange;
        }
    }
}
