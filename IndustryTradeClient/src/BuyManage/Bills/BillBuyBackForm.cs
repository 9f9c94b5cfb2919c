/*
 * Looks up the form's named layout controls, stores them in typed fields, and hands their events
 * to a BillBuyBackAction. The constructor does nothing, so all the work happens in
 * InitializeAction. That method first fills every field with GetControl, then casts the form's
 * Action and subscribes its handlers to the form's lifecycle events, toolbar and menu clicks,
 * header editors and the main grid. The order matters: every subscription dereferences a field, so
 * each lookup must run before its control is wired. The fields are internal, so other types in
 * this assembly can reach them.
 */
#region 引用
using System;
using System.Windows;
using System.Windows.Controls;
using System.Windows.Input;
using Galbenia.Windows.Controls;
using Galbenia.Windows.Controls.Primitives;
using System.ComponentModel;
using Grasp.IndustryTrade.Controls.CMControls;
#endregion

namespace IndustryTradeClient.BuyManage.Bills
{
    /// <summary>
    /// 进货退货单 表单
    /// </summary>
    public class BillBuyBackForm : Galbenia.Windows.Controls.Form
    {
        /// <summary>
        /// Each field holds the layout control with the same name. The fields stay null until
        /// InitializeAction assigns them, so code that runs earlier, such as the constructor, must
        /// not use them.
        /// </summary>
        internal CMToolButton btnNew;
        internal CMToolButton btnModify;
        internal CMToolButton btnCancel;
        internal CMToolButton btnDelete;
        internal CMToolButton btnSave;
        /// <summary>
        /// This popup groups the two save commands. meSaveBill is bound to the same handler as
        /// btnSave, while meSaveToDraft gets its own.
        /// </summary>
        internal Galbenia.Windows.Controls.PopupMenu pmSaveBill;
        internal Galbenia.Windows.Controls.MenuItem meSaveBill;
        internal Galbenia.Windows.Controls.MenuItem meSaveToDraft;
        /// <summary>
        /// btnAuditing and meAuditBill both go to DobtnAuditing. Un-audit and re-audit have
        /// separate handlers.
        /// </summary>
        internal CMToolButton btnAuditing;
        internal Galbenia.Windows.Controls.PopupMenu pmAuditBill;
        internal Galbenia.Windows.Controls.MenuItem meAuditBill;
        internal Galbenia.Windows.Controls.MenuItem meUnAuditBill;
        internal Galbenia.Windows.Controls.MenuItem meReAuditBill;
        internal CMToolButton btnLoadFromOther;
        internal CMToolButton btnSerialNo;
        /// <summary>
        /// Of this menu's items, only the three build targets below get click handlers in
        /// InitializeAction. The menu button itself is only looked up.
        /// </summary>
        internal CMToolMenuButton btnBuildBill;
        internal Galbenia.Windows.Controls.PopupMenu pmnBuildBill;
        internal Galbenia.Windows.Controls.MenuItem pmiToBillInvoice;
        internal Galbenia.Windows.Controls.MenuItem pmiToFactStockInLib;
        internal Galbenia.Windows.Controls.MenuItem pmiToFactStockOutLib;
        /// <summary>
        /// The copy, operation, view, interface and print groups are looked up here. Within them,
        /// meAccount, meRPProcess and meViewVoucher are the only items that get handlers in this
        /// file.
        /// </summary>
        internal CMToolMenuButton btnCopyBill;
        internal Galbenia.Windows.Controls.PopupMenu pmCopyBill;
        internal CMToolMenuButton btnOperation;
        internal Galbenia.Windows.Controls.PopupMenu pmOperation;
        internal Galbenia.Windows.Controls.MenuItem meAccount;
        internal CMToolMenuButton btnView;
        internal Galbenia.Windows.Controls.PopupMenu pmView;
        internal Galbenia.Windows.Controls.MenuItem meRPProcess;
        internal Galbenia.Windows.Controls.MenuItem meViewVoucher;
        internal Galbenia.Windows.Controls.MenuItem meViewPrevBill;
        internal Galbenia.Windows.Controls.MenuItem meViewNextBill;
        internal CMToolMenuButton btnIntfCommon;
        internal Galbenia.Windows.Controls.PopupMenu pmIntfBillMenu;
        internal CMToolPrintButton btnPrint;
        internal CMReportAction printAction;
        internal CMToolButton btnClose;
        internal CMTitleLable LbTitle;
        internal Galbenia.Windows.Controls.Image imgAudit;
        internal Galbenia.Windows.Controls.Image imgBillMark;
        internal Galbenia.Windows.Controls.CheckBox ckbShowPopTip;
        internal Galbenia.Windows.Controls.Label lbPrintCount;
        /// <summary>
        /// The header editors from here to dtpGatheringDate all send Change to the shared
        /// DoDataChange. A few of them also subscribe to focus, selector, key or button events.
        /// </summary>
        internal Galbenia.Windows.Controls.DateEdit edtBillDate;
        internal Galbenia.Windows.Controls.ButtonEdit edtBillNumber;
        internal Galbenia.Windows.Controls.Label lbAuditor;
        internal Galbenia.Windows.Controls.XWSelectorEdit edtBType;
        internal Galbenia.Windows.Controls.XWSelectorEdit edtSettleBType;
        internal Galbenia.Windows.Controls.XWSelectorEdit edtEType;
        internal Galbenia.Windows.Controls.XWSelectorEdit edtDType;
        internal Galbenia.Windows.Controls.XWSelectorEdit edtMType;
        internal Galbenia.Windows.Controls.HBlock hbImgBtn1;
        internal Galbenia.Windows.Controls.XWSelectorEdit edtKType;
        internal Galbenia.Windows.Controls.XWSelectorEdit edtSummary;
        internal Galbenia.Windows.Controls.HBlock hbImgBtn2;
        internal Galbenia.Windows.Controls.XWSelectorEdit edtAccount;
        internal Galbenia.Windows.Controls.NumberEdit edtAccountTotal;
        internal Galbenia.Windows.Controls.DateEdit dtpGatheringDate;
        /// <summary>
        /// Container for the sixteen user-defined editors. Editors 01–10 are selectors, 11–13 are
        /// dates and 14–16 are numbers, and every one of them only reports Change to DoDataChange.
        /// </summary>
        internal Galbenia.Windows.Controls.VBlock blkUserDefined;
        internal Galbenia.Windows.Controls.SelectorEdit edtUserDefined01;
        internal Galbenia.Windows.Controls.SelectorEdit edtUserDefined02;
        internal Galbenia.Windows.Controls.SelectorEdit edtUserDefined03;
        internal Galbenia.Windows.Controls.SelectorEdit edtUserDefined04;
        internal Galbenia.Windows.Controls.SelectorEdit edtUserDefined05;
        internal Galbenia.Windows.Controls.SelectorEdit edtUserDefined06;
        internal Galbenia.Windows.Controls.SelectorEdit edtUserDefined07;
        internal Galbenia.Windows.Controls.SelectorEdit edtUserDefined08;
        internal Galbenia.Windows.Controls.SelectorEdit edtUserDefined09;
        internal Galbenia.Windows.Controls.SelectorEdit edtUserDefined10;
        internal Galbenia.Windows.Controls.DateEdit edtUserDefined11;
        internal Galbenia.Windows.Controls.DateEdit edtUserDefined12;
        internal Galbenia.Windows.Controls.DateEdit edtUserDefined13;
        internal Galbenia.Windows.Controls.NumberEdit edtUserDefined14;
        internal Galbenia.Windows.Controls.NumberEdit edtUserDefined15;
        internal Galbenia.Windows.Controls.NumberEdit edtUserDefined16;
        /// <summary>
        /// Detail-line grid. Its edits, changes and context-menu requests are all routed to the
        /// action.
        /// </summary>
        internal CMXWGrid MainGrid;
        internal CMImageButton imgBtnSerialNo;
        internal CMImageButton imgBtnSerialNoAdd;
        /// <summary>
        /// Second grid, which InitializeAction only looks up. None of its events are subscribed in
        /// this file.
        /// </summary>
        internal CMXWGrid SerialGrid;

        /// <summary>
        /// Does no setup. Control binding and event wiring wait for the InitializeAction override.
        /// </summary>
        public BillBuyBackForm()
        {
        }

        /// <summary>
        /// DebuggerNonUserCode makes the debugger treat this wiring method as non-user code, so
        /// stepping skips over it.
        /// </summary>
        [System.Diagnostics.DebuggerNonUserCode]
        protected override void InitializeAction()
        {
            // Each string passed to GetControl must match the control's name in the form layout.
            // The type argument must also match the kind of control the field expects. When
            // renaming a control, keep both the string and the field type in step.
            btnNew = GetControl<CMToolButton>("btnNew");
            btnModify = GetControl<CMToolButton>("btnModify");
            btnCancel = GetControl<CMToolButton>("btnCancel");
            btnDelete = GetControl<CMToolButton>("btnDelete");
            btnSave = GetControl<CMToolButton>("btnSave");
            // Popup menus are fetched even where no handler is attached to the menu itself; only
            // their items are wired.
            pmSaveBill = GetControl<Galbenia.Windows.Controls.PopupMenu>("pmSaveBill");
            meSaveBill = GetControl<Galbenia.Windows.Controls.MenuItem>("meSaveBill");
            meSaveToDraft = GetControl<Galbenia.Windows.Controls.MenuItem>("meSaveToDraft");
            btnAuditing = GetControl<CMToolButton>("btnAuditing");
            pmAuditBill = GetControl<Galbenia.Windows.Controls.PopupMenu>("pmAuditBill");
            meAuditBill = GetControl<Galbenia.Windows.Controls.MenuItem>("meAuditBill");
            meUnAuditBill = GetControl<Galbenia.Windows.Controls.MenuItem>("meUnAuditBill");
            meReAuditBill = GetControl<Galbenia.Windows.Controls.MenuItem>("meReAuditBill");
            btnLoadFromOther = GetControl<CMToolButton>("btnLoadFromOther");
            btnSerialNo = GetControl<CMToolButton>("btnSerialNo");
            btnBuildBill = GetControl<CMToolMenuButton>("btnBuildBill");
            pmnBuildBill = GetControl<Galbenia.Windows.Controls.PopupMenu>("pmnBuildBill");
            pmiToBillInvoice = GetControl<Galbenia.Windows.Controls.MenuItem>("pmiToBillInvoice");
            pmiToFactStockInLib = GetControl<Galbenia.Windows.Controls.MenuItem>("pmiToFactStockInLib");
            pmiToFactStockOutLib = GetControl<Galbenia.Windows.Controls.MenuItem>("pmiToFactStockOutLib");
            btnCopyBill = GetControl<CMToolMenuButton>("btnCopyBill");
            pmCopyBill = GetControl<Galbenia.Windows.Controls.PopupMenu>("pmCopyBill");
            btnOperation = GetControl<CMToolMenuButton>("btnOperation");
            pmOperation = GetControl<Galbenia.Windows.Controls.PopupMenu>("pmOperation");
            meAccount = GetControl<Galbenia.Windows.Controls.MenuItem>("meAccount");
            btnView = GetControl<CMToolMenuButton>("btnView");
            pmView = GetControl<Galbenia.Windows.Controls.PopupMenu>("pmView");
            meRPProcess = GetControl<Galbenia.Windows.Controls.MenuItem>("meRPProcess");
            meViewVoucher = GetControl<Galbenia.Windows.Controls.MenuItem>("meViewVoucher");
            meViewPrevBill = GetControl<Galbenia.Windows.Controls.MenuItem>("meViewPrevBill");
            meViewNextBill = GetControl<Galbenia.Windows.Controls.MenuItem>("meViewNextBill");
            btnIntfCommon = GetControl<CMToolMenuButton>("btnIntfCommon");
            pmIntfBillMenu = GetControl<Galbenia.Windows.Controls.PopupMenu>("pmIntfBillMenu");
            btnPrint = GetControl<CMToolPrintButton>("btnPrint");
            printAction = GetControl<CMReportAction>("printAction");
            btnClose = GetControl<CMToolButton>("btnClose");
            // The title, image, checkbox and label controls from here to lbAuditor are only looked
            // up, apart from the two editors among them, edtBillDate and edtBillNumber. The action
            // can update them but receives no events from them here.
            LbTitle = GetControl<CMTitleLable>("LbTitle");
            imgAudit = GetControl<Galbenia.Windows.Controls.Image>("imgAudit");
            imgBillMark = GetControl<Galbenia.Windows.Controls.Image>("imgBillMark");
            ckbShowPopTip = GetControl<Galbenia.Windows.Controls.CheckBox>("ckbShowPopTip");
            lbPrintCount = GetControl<Galbenia.Windows.Controls.Label>("lbPrintCount");
            edtBillDate = GetControl<Galbenia.Windows.Controls.DateEdit>("edtBillDate");
            edtBillNumber = GetControl<Galbenia.Windows.Controls.ButtonEdit>("edtBillNumber");
            lbAuditor = GetControl<Galbenia.Windows.Controls.Label>("lbAuditor");
            edtBType = GetControl<Galbenia.Windows.Controls.XWSelectorEdit>("edtBType");
            edtSettleBType = GetControl<Galbenia.Windows.Controls.XWSelectorEdit>("edtSettleBType");
            edtEType = GetControl<Galbenia.Windows.Controls.XWSelectorEdit>("edtEType");
            edtDType = GetControl<Galbenia.Windows.Controls.XWSelectorEdit>("edtDType");
            edtMType = GetControl<Galbenia.Windows.Controls.XWSelectorEdit>("edtMType");
            hbImgBtn1 = GetControl<Galbenia.Windows.Controls.HBlock>("hbImgBtn1");
            edtKType = GetControl<Galbenia.Windows.Controls.XWSelectorEdit>("edtKType");
            edtSummary = GetControl<Galbenia.Windows.Controls.XWSelectorEdit>("edtSummary");
            hbImgBtn2 = GetControl<Galbenia.Windows.Controls.HBlock>("hbImgBtn2");
            edtAccount = GetControl<Galbenia.Windows.Controls.XWSelectorEdit>("edtAccount");
            edtAccountTotal = GetControl<Galbenia.Windows.Controls.NumberEdit>("edtAccountTotal");
            dtpGatheringDate = GetControl<Galbenia.Windows.Controls.DateEdit>("dtpGatheringDate");
            blkUserDefined = GetControl<Galbenia.Windows.Controls.VBlock>("blkUserDefined");
            // The user-defined lookups use three different editor types. Changing one editor's
            // kind in the layout means changing both the field type and the GetControl type
            // argument.
            edtUserDefined01 = GetControl<Galbenia.Windows.Controls.SelectorEdit>("edtUserDefined01");
            edtUserDefined02 = GetControl<Galbenia.Windows.Controls.SelectorEdit>("edtUserDefined02");
            edtUserDefined03 = GetControl<Galbenia.Windows.Controls.SelectorEdit>("edtUserDefined03");
            edtUserDefined04 = GetControl<Galbenia.Windows.Controls.SelectorEdit>("edtUserDefined04");
            edtUserDefined05 = GetControl<Galbenia.Windows.Controls.SelectorEdit>("edtUserDefined05");
            edtUserDefined06 = GetControl<Galbenia.Windows.Controls.SelectorEdit>("edtUserDefined06");
            edtUserDefined07 = GetControl<Galbenia.Windows.Controls.SelectorEdit>("edtUserDefined07");
            edtUserDefined08 = GetControl<Galbenia.Windows.Controls.SelectorEdit>("edtUserDefined08");
            edtUserDefined09 = GetControl<Galbenia.Windows.Controls.SelectorEdit>("edtUserDefined09");
            edtUserDefined10 = GetControl<Galbenia.Windows.Controls.SelectorEdit>("edtUserDefined10");
            edtUserDefined11 = GetControl<Galbenia.Windows.Controls.DateEdit>("edtUserDefined11");
            edtUserDefined12 = GetControl<Galbenia.Windows.Controls.DateEdit>("edtUserDefined12");
            edtUserDefined13 = GetControl<Galbenia.Windows.Controls.DateEdit>("edtUserDefined13");
            edtUserDefined14 = GetControl<Galbenia.Windows.Controls.NumberEdit>("edtUserDefined14");
            edtUserDefined15 = GetControl<Galbenia.Windows.Controls.NumberEdit>("edtUserDefined15");
            edtUserDefined16 = GetControl<Galbenia.Windows.Controls.NumberEdit>("edtUserDefined16");
            MainGrid = GetControl<CMXWGrid>("MainGrid");
            imgBtnSerialNo = GetControl<CMImageButton>("imgBtnSerialNo");
            imgBtnSerialNoAdd = GetControl<CMImageButton>("imgBtnSerialNoAdd");
            SerialGrid = GetControl<CMXWGrid>("SerialGrid");

            // Casting through object makes the conversion compile whatever Action's declared type
            // is. At run time it throws InvalidCastException unless Action really is a
            // BillBuyBackAction. Every handler below is bound to this single action instance.
            BillBuyBackAction action = (BillBuyBackAction)(object)Action;
            // Closing passes CancelEventArgs, so DoFormCloseing can set Cancel to keep the form
            // open.
            Closing += new EventHandler<CancelEventArgs>(action.DoFormCloseing);
            // Loading and Loaded are separate hooks, which lets the action split its work between
            // before and after the form finishes loading.
            Loading += new EventHandler(action.DoFormLoading);
            Loaded += new EventHandler(action.DoFormLoaded);

            // Handlers are added with +=. If InitializeAction ran a second time on the same form,
            // each handler would be subscribed again and fire twice per event.
            btnNew.Click += new EventHandler(action.DobtnNewClick);
            btnModify.Click += new EventHandler(action.DobtnModifyClick);
            btnCancel.Click += new EventHandler(action.DobtnCancelClick);
            btnDelete.Click += new EventHandler(action.DobtnDeleteClick);
            // Both the toolbar save button and the save menu item end in DobtnSaveClick, so saving
            // behaves the same from either entry point.
            btnSave.Click += new EventHandler(action.DobtnSaveClick);
            meSaveBill.Click += new EventHandler(action.DobtnSaveClick);
            // Saving to draft takes a separate path, DobtnSaveAsClick, rather than the normal save
            // handler.
            meSaveToDraft.Click += new EventHandler(action.DobtnSaveAsClick);
            // The audit button and the audit menu item share DobtnAuditing. Un-audit and re-audit
            // run their own handlers below.
            btnAuditing.Click += new EventHandler(action.DobtnAuditing);
            meAuditBill.Click += new EventHandler(action.DobtnAuditing);
            meUnAuditBill.Click += new EventHandler(action.DobtnUnAuditing);
            meReAuditBill.Click += new EventHandler(action.DobtnReAuditing);
            // btnLoadFromOther and btnSerialNo each have a dedicated click handler.
            btnLoadFromOther.Click += new EventHandler(action.DobtnLoadFromOtherClick);
            btnSerialNo.Click += new EventHandler(action.DobtnSerialNoClick);
            // Each build-bill target (invoice, fact stock-in, fact stock-out) has its own handler.
            // Adding a new target means adding a menu item, a field, a lookup and a binding here.
            pmiToBillInvoice.Click += new EventHandler(action.DopmiToBillInvoiceClick);
            pmiToFactStockInLib.Click += new EventHandler(action.DopmiToFactStockInLibClick);
            pmiToFactStockOutLib.Click += new EventHandler(action.DopmiToFactStockOutLibClick);
            // The operation and view menus wire only these three items. The previous- and
            // next-bill items get no click handler in this method.
            meAccount.Click += new EventHandler(action.DobtnAccountClick);
            meRPProcess.Click += new EventHandler(action.DobtnRPProcessClick);
            meViewVoucher.Click += new EventHandler(action.DobtnViewVoucherClick);
            // btnClose has its own handler, separate from the Closing event wired above.
            btnClose.Click += new EventHandler(action.DobtnCloseClick);

            // DoDataChange is shared by the header editors, the user-defined editors and MainGrid.
            // It gets the raising control as sender, which is how it can tell them apart.
            edtBillDate.Change += new EventHandler(action.DoDataChange);
            // On edtBillDate, DoDataChange runs on each change, and DoBillDateLostFocus also runs
            // when focus leaves the field.
            edtBillDate.LostFocus += new EventHandler(action.DoBillDateLostFocus);
            edtBillNumber.Change += new EventHandler(action.DoDataChange);
            // The bill-number editor's side button raises ButtonClick, which is separate from
            // edits to its text.
            edtBillNumber.ButtonClick += new EventHandler(action.DoedtBillNumberClick);
            edtBType.Change += new EventHandler(action.DoDataChange);
            // edtBType uses two selector hooks. SelectorInit gives the action a chance to prepare
            // the selector, and SelectorSelected reports the chosen entry.
            edtBType.SelectorInit += new EventHandler<SelectorInitEventArgs>(action.DoBtypeSelectorInit);
            edtBType.SelectorSelected += new EventHandler<SelectorSelectedEventArgs>(action.DoBTypeSelected);
            // edtSettleBType subscribes only to Change. It has no selector-specific handler here,
            // unlike edtBType.
            edtSettleBType.Change += new EventHandler(action.DoDataChange);
            edtEType.Change += new EventHandler(action.DoDataChange);
            // The E, D, M and K type editors each report a selection to their own *Selected
            // handler, in addition to the shared change handler.
            edtEType.SelectorSelected += new EventHandler<SelectorSelectedEventArgs>(action.DoETypeSelected);
            edtDType.Change += new EventHandler(action.DoDataChange);
            edtDType.SelectorSelected += new EventHandler<SelectorSelectedEventArgs>(action.DoDTypeSelected);
            edtMType.Change += new EventHandler(action.DoDataChange);
            edtMType.SelectorSelected += new EventHandler<SelectorSelectedEventArgs>(action.DoMTypeSelected);
            edtKType.Change += new EventHandler(action.DoDataChange);
            edtKType.SelectorSelected += new EventHandler<SelectorSelectedEventArgs>(action.DoKTypeSelected);
            // edtSummary also sends KeyDown, using the System.Windows.Input key arguments, so the
            // action can react to individual keystrokes.
            edtSummary.KeyDown += new EventHandler<KeyEventArgs>(action.DoSummaryKeyDown);
            edtSummary.Change += new EventHandler(action.DoDataChange);
            edtAccount.Change += new EventHandler(action.DoDataChange);
            // edtAccount reports both selection and loss of focus to the action. edtAccountTotal,
            // just below, also reports loss of focus.
            edtAccount.SelectorSelected += new EventHandler<SelectorSelectedEventArgs>(action.DoAccountSelected);
            edtAccount.LostFocus += new EventHandler(action.DoAccountLostFocus);
            edtAccountTotal.Change += new EventHandler(action.DoDataChange);
            edtAccountTotal.LostFocus += new EventHandler(action.DoAccountTotalLostFocus);
            // The gathering date only sends Change, with no focus or selector handler.
            dtpGatheringDate.Change += new EventHandler(action.DoDataChange);

            // All sixteen user-defined editors share DoDataChange. A seventeenth would need its
            // own field, lookup and subscription.
            edtUserDefined01.Change += new EventHandler(action.DoDataChange);
            edtUserDefined02.Change += new EventHandler(action.DoDataChange);
            edtUserDefined03.Change += new EventHandler(action.DoDataChange);
            edtUserDefined04.Change += new EventHandler(action.DoDataChange);
            edtUserDefined05.Change += new EventHandler(action.DoDataChange);
            edtUserDefined06.Change += new EventHandler(action.DoDataChange);
            edtUserDefined07.Change += new EventHandler(action.DoDataChange);
            edtUserDefined08.Change += new EventHandler(action.DoDataChange);
            edtUserDefined09.Change += new EventHandler(action.DoDataChange);
            edtUserDefined10.Change += new EventHandler(action.DoDataChange);
            edtUserDefined11.Change += new EventHandler(action.DoDataChange);
            edtUserDefined12.Change += new EventHandler(action.DoDataChange);
            edtUserDefined13.Change += new EventHandler(action.DoDataChange);
            edtUserDefined14.Change += new EventHandler(action.DoDataChange);
            edtUserDefined15.Change += new EventHandler(action.DoDataChange);
            edtUserDefined16.Change += new EventHandler(action.DoDataChange);

            // MainGrid sends CellBeginEdit before a cell enters edit mode, Change after edits, and
            // ContextMenu for right-click menus. All three go to the same action instance.
            MainGrid.CellBeginEdit += new EventHandler<DataGridCellBeginEditEventArgs>(action.DoCellBeginEdit);
            MainGrid.Change += new EventHandler(action.DoDataChange);
            MainGrid.ContextMenu += new EventHandler<DataGridContextMenuEventArgs>(action.DoContextMenu);
        }
    }
}
