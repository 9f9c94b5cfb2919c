/*
 * Binds a bill-entry form's layout to one controller object. InitializeAction first resolves every
 * named control from the loaded layout into a field, then casts the form's Action to
 * BillIniSettleAction and attaches that object's handlers to form lifecycle, toolbar, editor and
 * grid events. The action instance is the single shared receiver, so it is the place where edits,
 * selections and button clicks are handled. The lookups must come before the subscriptions,
 * because each `+=` dereferences a field that is still null until its GetControl call has run.
 */
namespace IndustryTradeClient.CAManage.Bills
{
    using System;
    using System.Windows;
    using System.Windows.Controls;
    using Galbenia.Windows.Controls;
    using System.Windows.Browser;
    using Galbenia.Windows.Controls.Extensions;
    using Grasp.IndustryTrade.Controls.CMControls;
    using Grasp.IndustryTrade.Controls;
    /// <summary>
    /// Holds no logic of its own: every field below is filled by name in InitializeAction, and all
    /// behaviour lives in the handlers on BillIniSettleAction.
    /// </summary>
    public class BillIniSettleForm : Form
    {
        /// <summary>
        /// Toolbar buttons for the create, modify, cancel, delete and save cycle; each gets its own
        /// Click handler on the action.
        /// </summary>
        internal CMToolButton btnNew;
        internal CMToolButton btnModify;
        internal CMToolButton btnCancel;
        internal CMToolButton btnDelete;
        internal CMToolButton btnSave;
        /// <summary>
        /// The view menu button, popup menus, print button, print action, title, images, checkbox
        /// and labels are only looked up in InitializeAction and get no event handler there.
        /// </summary>
        internal CMToolMenuButton btnView;
        internal PopupMenu pmView;
        internal MenuItem meViewNextBill;
        internal CMToolMenuButton btnIntfCommon;
        internal PopupMenu pmIntfBillMenu;
        internal CMToolPrintButton btnPrint;
        internal CMReportAction printAction;
        internal CMToolButton btnClose;
        internal CMTitleLable LbTitle;
        internal Galbenia.Windows.Controls.Image imgAudit;
        internal Galbenia.Windows.Controls.Image imgBillMark;
        internal Galbenia.Windows.Controls.CheckBox ckbShowPopTip;
        internal Label lbPrintCount;
        /// <summary>
        /// Header editors; most of them share DoDataChange for Change, and some add a second,
        /// specific handler.
        /// </summary>
        internal DateEdit edtBillDate;
        internal ButtonEdit edtBillNumber;
        internal Label lbAuditor;
        internal XWSelectorEdit edtBType;
        internal XWSelectorEdit edtEType;
        internal XWSelectorEdit edtDType;
        internal XWSelectorEdit edtMType;
        internal DropDownEdit cbbBillType;
        internal DateEdit dtpGatheringDate;
        internal NumberEdit edtTotal;
        internal NumberEdit edtSettleTotal;
        internal XWSelectorEdit edtKType;
        internal XWSelectorEdit edtSummary;
        internal HBlock hbImgBtn1;
        internal XWSelectorEdit edtSourceVchName;
        internal TextEdit edtSourceNumber;
        internal VBlock blkUserDefined;
        /// <summary>
        /// Sixteen user-defined editors of three kinds (selector, date, number), all looked up by
        /// name and all routed to DoDataChange.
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
        /// The detail grid, which raises edit-start, change and context-menu events to the action.
        /// </summary>
        internal CMXWGrid MainGrid;

        /// <summary>
        /// Left empty: controls cannot be assigned here, because they are resolved by name later,
        /// in InitializeAction.
        /// </summary>
        public BillIniSettleForm() {
        }

        /// <summary>
        /// Each string passed to GetControl must match a control name in the form's layout, and the
        /// generic type argument must match that control's type. Changing either side alone breaks
        /// the lookup, and the later event wiring then hits a field that was not properly set.
        /// </summary>
        protected override void InitializeAction()
        {
            btnNew = GetControl<CMToolButton>("btnNew");
            btnModify = GetControl<CMToolButton>("btnModify");
            btnCancel = GetControl<CMToolButton>("btnCancel");
            btnDelete = GetControl<CMToolButton>("btnDelete");
            btnSave = GetControl<CMToolButton>("btnSave");
            btnView = GetControl<CMToolMenuButton>("btnView");
            pmView = GetControl<PopupMenu>("pmView");
            meViewNextBill = GetControl<MenuItem>("meViewNextBill");
            btnIntfCommon = GetControl<CMToolMenuButton>("btnIntfCommon");
            pmIntfBillMenu = GetControl<PopupMenu>("pmIntfBillMenu");
            btnPrint = GetControl<CMToolPrintButton>("btnPrint");
            printAction = GetControl<CMReportAction>("printAction");
            btnClose = GetControl<CMToolButton>("btnClose");
            LbTitle = GetControl<CMTitleLable>("LbTitle");
            imgAudit = GetControl<Galbenia.Windows.Controls.Image>("imgAudit");
            imgBillMark = GetControl<Galbenia.Windows.Controls.Image>("imgBillMark");
            ckbShowPopTip = GetControl<Galbenia.Windows.Controls.CheckBox>("ckbShowPopTip");
            lbPrintCount = GetControl<Label>("lbPrintCount");
            edtBillDate = GetControl<DateEdit>("edtBillDate");
            edtBillNumber = GetControl<ButtonEdit>("edtBillNumber");
            lbAuditor = GetControl<Label>("lbAuditor");
            edtBType = GetControl<XWSelectorEdit>("edtBType");
            edtEType = GetControl<XWSelectorEdit>("edtEType");
            edtDType = GetControl<XWSelectorEdit>("edtDType");
            edtMType = GetControl<XWSelectorEdit>("edtMType");
            cbbBillType = GetControl<DropDownEdit>("cbbBillType");
            dtpGatheringDate = GetControl<DateEdit>("dtpGatheringDate");
            edtTotal = GetControl<NumberEdit>("edtTotal");
            edtSettleTotal = GetControl<NumberEdit>("edtSettleTotal");
            edtKType = GetControl<XWSelectorEdit>("edtKType");
            edtSummary = GetControl<XWSelectorEdit>("edtSummary");
            hbImgBtn1 = GetControl<HBlock>("hbImgBtn1");
            edtSourceVchName = GetControl<XWSelectorEdit>("edtSourceVchName");
            edtSourceNumber = GetControl<TextEdit>("edtSourceNumber");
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

            // The explicit cast throws InvalidCastException if Action is some other action type,
            // so this form only works when it is paired with a BillIniSettleAction.
            BillIniSettleAction action = (BillIniSettleAction)base.Action;
            // Form lifecycle events: Loading and Loaded give the action hooks before and after the
            // form appears, and Closing lets it react when the form is closed.
            Closing += action.DoFormCloseing;
            Loading += action.DoFormLoading;
            Loaded += action.DoFormLoaded;
            btnNew.Click += action.DobtnNewClick;
            btnModify.Click += action.DobtnModifyClick;
            btnCancel.Click += action.DobtnCancelClick;
            btnDelete.Click += action.DobtnDeleteClick;
            btnSave.Click += action.DobtnSaveClick;
            btnClose.Click += action.DobtnCloseClick;
            // DoDataChange is the shared sink for edits. Almost every editor and the grid send
            // their Change event here, so one handler sees any modification to the bill.
            edtBillDate.Change += action.DoDataChange;
            // The bill date also reports when it loses focus, so the action can react after the
            // user leaves the field as well as on each change.
            edtBillDate.LostFocus += action.DoBillDateLostFocus;
            edtBillNumber.Change += action.DoDataChange;
            // The button part of the bill-number editor has its own handler, separate from edits
            // to the text.
            edtBillNumber.ButtonClick += action.DoedtBillNumberClick;
            edtBType.Change += action.DoDataChange;
            // For the selector editors, SelectorSelected is wired alongside Change, so picking an
            // entry reaches a type-specific handler as well as the shared DoDataChange.
            edtBType.SelectorSelected += action.DoBTypeSelected;
            edtEType.Change += action.DoDataChange;
            edtEType.SelectorSelected += action.DoETypeSelected;
            edtDType.Change += action.DoDataChange;
            edtDType.SelectorSelected += action.DoDTypeSelected;
            edtMType.Change += action.DoDataChange;
            edtMType.SelectorSelected += action.DoMTypeSelected;
            // The bill-type drop-down is the one header editor whose Change goes to
            // DoDropDownChange instead of DoDataChange.
            cbbBillType.Change += action.DoDropDownChange;
            dtpGatheringDate.Change += action.DoDataChange;
            edtTotal.Change += action.DoDataChange;
            edtSettleTotal.Change += action.DoDataChange;
            edtKType.Change += action.DoDataChange;
            edtKType.SelectorSelected += action.DoKTypeSelected;
            // The summary editor sends key presses to DoSummaryKeyDown in addition to its Change
            // notification.
            edtSummary.KeyDown += action.DoSummaryKeyDown;
            edtSummary.Change += action.DoDataChange;
            edtSourceVchName.Change += action.DoDataChange;
            edtSourceNumber.Change += action.DoDataChange;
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
            // CellBeginEdit fires before a cell enters edit mode, and ContextMenu gives the action
            // the grid's right-click menu.
            MainGrid.CellBeginEdit += action.DoCellBeginEdit;
            MainGrid.Change += action.DoDataChange;
            MainGrid.ContextMenu += action.DoContextMenu;
        }
    }
}
