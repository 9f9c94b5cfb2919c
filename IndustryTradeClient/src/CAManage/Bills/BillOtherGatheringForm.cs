/*
 * Binds a bill-entry form's controls to the handlers of a BillOtherGatheringAction.
 * InitializeAction first looks up every control by its string name and stores it in an internal
 * field. It then casts the form's Action to BillOtherGatheringAction once and subscribes that
 * object's methods to form, toolbar, menu, editor and grid events. Almost every editable control's
 * Change event goes to the single DoDataChange handler. Selector, key, focus and grid events get
 * their own handlers. The fields are null until InitializeAction runs, so the wiring has to come
 * after all lookups.
 */
namespace IndustryTradeClient.CAManage.Bills
{
    public class BillOtherGatheringForm : Galbenia.Windows.Controls.Form
    {
        internal Grasp.IndustryTrade.Controls.CMControls.CMToolButton btnNew;
        
        internal Grasp.IndustryTrade.Controls.CMControls.CMToolButton btnModify;
        
        internal Grasp.IndustryTrade.Controls.CMControls.CMToolButton btnCancel;
        
        internal Grasp.IndustryTrade.Controls.CMControls.CMToolButton btnDelete;
        
        internal Grasp.IndustryTrade.Controls.CMControls.CMToolButton btnSave;
        
        internal Galbenia.Windows.Controls.PopupMenu pmSaveBill;
        
        /// <summary>
        /// Clicking this item runs DobtnSaveClick, the same handler as btnSave, so both start the
        /// same save path.
        /// </summary>
        internal Galbenia.Windows.Controls.MenuItem meSaveBill;
        
        /// <summary>
        /// Routed to DobtnSaveAsClick, a handler separate from the normal save, so saving to draft
        /// can follow its own rules.
        /// </summary>
        internal Galbenia.Windows.Controls.MenuItem meSaveToDraft;
        
        internal Grasp.IndustryTrade.Controls.CMControls.CMToolButton btnAuditing;
        
        internal Galbenia.Windows.Controls.PopupMenu pmAuditBill;
        
        /// <summary>
        /// Shares DobtnAuditing with btnAuditing, so the toolbar button and this menu item audit
        /// the same way.
        /// </summary>
        internal Galbenia.Windows.Controls.MenuItem meAuditBill;
        
        /// <summary>
        /// Un-audit and re-audit each have their own handler, DobtnUnAuditing and DobtnReAuditing.
        /// </summary>
        internal Galbenia.Windows.Controls.MenuItem meUnAuditBill;
        
        internal Galbenia.Windows.Controls.MenuItem meReAuditBill;
        
        internal Grasp.IndustryTrade.Controls.CMControls.CMToolMenuButton btnCopyBill;
        
        internal Galbenia.Windows.Controls.PopupMenu pmCopyBill;
        
        internal Grasp.IndustryTrade.Controls.CMControls.CMToolMenuButton btnView;
        
        internal Galbenia.Windows.Controls.PopupMenu pmView;
        
        /// <summary>
        /// Click is routed to DobtnViewVoucherClick.
        /// </summary>
        internal Galbenia.Windows.Controls.MenuItem meViewVoucher;
        
        internal Grasp.IndustryTrade.Controls.CMControls.CMToolMenuButton btnIntfCommon;
        
        internal Galbenia.Windows.Controls.PopupMenu pmIntfBillMenu;
        
        internal Grasp.IndustryTrade.Controls.CMControls.CMToolPrintButton btnPrint;
        
        internal Grasp.IndustryTrade.Controls.CMControls.CMReportAction printAction;
        
        internal Grasp.IndustryTrade.Controls.CMControls.CMToolButton btnClose;
        
        internal Grasp.IndustryTrade.Controls.CMControls.CMTitleLable LbTitle;
        
        internal Galbenia.Windows.Controls.Image imgAudit;
        
        internal Galbenia.Windows.Controls.Image imgBillMark;
        
        internal Galbenia.Windows.Controls.CheckBox ckbShowPopTip;
        
        internal Galbenia.Windows.Controls.Label lbPrintCount;
        
        internal Galbenia.Windows.Controls.DateEdit edtBillDate;
        
        internal Galbenia.Windows.Controls.ButtonEdit edtBillNumber;
        
        internal Galbenia.Windows.Controls.Label lbAuditor;
        
        internal Galbenia.Windows.Controls.XWSelectorEdit edtBType;
        
        internal Galbenia.Windows.Controls.XWSelectorEdit edtEType;
        
        internal Galbenia.Windows.Controls.XWSelectorEdit edtDType;
        
        internal Galbenia.Windows.Controls.HBlock hbImgBtn1;
        
        internal Galbenia.Windows.Controls.XWSelectorEdit edtMType;
        
        internal Galbenia.Windows.Controls.XWSelectorEdit edtSummary;
        
        internal Galbenia.Windows.Controls.VBlock blkUserDefined;
        
        /// <summary>
        /// User-defined fields 01 to 10 are selector editors, 11 to 13 date editors and 14 to 16
        /// number editors. All sixteen report edits only through DoDataChange.
        /// </summary>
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
        /// The grid feeds four handlers: cell begin-edit, data change, context menu and summary
        /// change.
        /// </summary>
        internal Grasp.IndustryTrade.Controls.CMControls.CMXWGrid MainGrid;
        
        /// <summary>
        /// The account selector and the account total both report edits through DoDataChange.
        /// </summary>
        internal Galbenia.Windows.Controls.XWSelectorEdit edtAccount;
        
        internal Galbenia.Windows.Controls.NumberEdit edtAccountTotal;
        
        /// <summary>
        /// DebuggerNonUserCode makes the debugger treat this method as non-user code and step over
        /// it.
        /// </summary>
        [System.Diagnostics.DebuggerNonUserCodeAttribute()]
        protected override void InitializeAction()
        {
            // Each lookup goes by the string passed to GetControl, not by the field name. Renaming
            // a field alone keeps it bound to the same control. Changing the string changes which
            // control it gets.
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
            this.btnCopyBill = this.GetControl<Grasp.IndustryTrade.Controls.CMControls.CMToolMenuButton>("btnCopyBill");
            this.pmCopyBill = this.GetControl<Galbenia.Windows.Controls.PopupMenu>("pmCopyBill");
            this.btnView = this.GetControl<Grasp.IndustryTrade.Controls.CMControls.CMToolMenuButton>("btnView");
            this.pmView = this.GetControl<Galbenia.Windows.Controls.PopupMenu>("pmView");
            this.meViewVoucher = this.GetControl<Galbenia.Windows.Controls.MenuItem>("meViewVoucher");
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
            this.edtBType = this.GetControl<Galbenia.Windows.Controls.XWSelectorEdit>("edtBType");
            this.edtEType = this.GetControl<Galbenia.Windows.Controls.XWSelectorEdit>("edtEType");
            this.edtDType = this.GetControl<Galbenia.Windows.Controls.XWSelectorEdit>("edtDType");
            this.hbImgBtn1 = this.GetControl<Galbenia.Windows.Controls.HBlock>("hbImgBtn1");
            this.edtMType = this.GetControl<Galbenia.Windows.Controls.XWSelectorEdit>("edtMType");
            this.edtSummary = this.GetControl<Galbenia.Windows.Controls.XWSelectorEdit>("edtSummary");
            this.blkUserDefined = this.GetControl<Galbenia.Windows.Controls.VBlock>("blkUserDefined");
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
            this.MainGrid = this.GetControl<Grasp.IndustryTrade.Controls.CMControls.CMXWGrid>("MainGrid");
            this.edtAccount = this.GetControl<Galbenia.Windows.Controls.XWSelectorEdit>("edtAccount");
            this.edtAccountTotal = this.GetControl<Galbenia.Windows.Controls.NumberEdit>("edtAccountTotal");
            // This is an explicit cast, so an Action of any other type throws InvalidCastException
            // here, before any handler is attached. Every subscription below uses this one
            // instance, so all handlers share its state.
            BillOtherGatheringAction action = ((BillOtherGatheringAction)(this.Action));
            // The handler gets CancelEventArgs, so it can set Cancel to keep the form open, for
            // example when there are unsaved edits.
            this.Closing += new System.EventHandler<System.ComponentModel.CancelEventArgs>(action.DoFormCloseing);
            // Loading and Loaded get separate handlers, which gives one hook before loading
            // finishes and one after.
            this.Loading += new System.EventHandler(action.DoFormLoading);
            this.Loaded += new System.EventHandler(action.DoFormLoaded);
            // Subscribing dereferences the field. A control that GetControl failed to return would
            // make this line throw NullReferenceException.
            this.btnNew.Click += new System.EventHandler(action.DobtnNewClick);
            this.btnModify.Click += new System.EventHandler(action.DobtnModifyClick);
            this.btnCancel.Click += new System.EventHandler(action.DobtnCancelClick);
            this.btnDelete.Click += new System.EventHandler(action.DobtnDeleteClick);
            this.btnSave.Click += new System.EventHandler(action.DobtnSaveClick);
            // Here and at the audit menu item, a second sender is attached to an existing handler
            // rather than to a new one.
            this.meSaveBill.Click += new System.EventHandler(action.DobtnSaveClick);
            this.meSaveToDraft.Click += new System.EventHandler(action.DobtnSaveAsClick);
            this.btnAuditing.Click += new System.EventHandler(action.DobtnAuditing);
            this.meAuditBill.Click += new System.EventHandler(action.DobtnAuditing);
            this.meUnAuditBill.Click += new System.EventHandler(action.DobtnUnAuditing);
            this.meReAuditBill.Click += new System.EventHandler(action.DobtnReAuditing);
            this.meViewVoucher.Click += new System.EventHandler(action.DobtnViewVoucherClick);
            this.btnClose.Click += new System.EventHandler(action.DobtnCloseClick);
            // DoDataChange is attached to the Change event of the date, number, selector, summary,
            // user-defined, grid and account controls. The handler receives only the sender and
            // EventArgs, so it must use the sender to tell which control changed.
            this.edtBillDate.Change += new System.EventHandler(action.DoDataChange);
            // Besides Change, the bill date also reports LostFocus. That lets DoBillDateLostFocus
            // act once the user leaves the field, not on every edit.
            this.edtBillDate.LostFocus += new System.EventHandler(action.DoBillDateLostFocus);
            this.edtBillNumber.Change += new System.EventHandler(action.DoDataChange);
            // The bill number is a ButtonEdit. Its button runs DoedtBillNumberClick, while text
            // edits still go to DoDataChange.
            this.edtBillNumber.ButtonClick += new System.EventHandler(action.DoedtBillNumberClick);
            this.edtBType.Change += new System.EventHandler(action.DoDataChange);
            // The four selectors, edtBType, edtEType, edtDType and edtMType, each pair
            // DoDataChange with their own SelectorSelected handler. The handler receives
            // SelectorSelectedEventArgs describing the chosen item.
            this.edtBType.SelectorSelected += new System.EventHandler<Galbenia.Windows.Controls.SelectorSelectedEventArgs>(action.DoBTypeSelected);
            this.edtEType.Change += new System.EventHandler(action.DoDataChange);
            this.edtEType.SelectorSelected += new System.EventHandler<Galbenia.Windows.Controls.SelectorSelectedEventArgs>(action.DoETypeSelected);
            this.edtDType.Change += new System.EventHandler(action.DoDataChange);
            this.edtDType.SelectorSelected += new System.EventHandler<Galbenia.Windows.Controls.SelectorSelectedEventArgs>(action.DoDTypeSelected);
            this.edtMType.Change += new System.EventHandler(action.DoDataChange);
            this.edtMType.SelectorSelected += new System.EventHandler<Galbenia.Windows.Controls.SelectorSelectedEventArgs>(action.DoMTypeSelected);
            // The summary editor alone also sends key presses, as WPF KeyEventArgs, to
            // DoSummaryKeyDown.
            this.edtSummary.KeyDown += new System.EventHandler<System.Windows.Input.KeyEventArgs>(action.DoSummaryKeyDown);
            this.edtSummary.Change += new System.EventHandler(action.DoDataChange);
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
            // CellBeginEdit passes DataGridCellBeginEditEventArgs to DoCellBeginEdit before a grid
            // cell goes into edit mode.
            this.MainGrid.CellBeginEdit += new System.EventHandler<Galbenia.Windows.Controls.DataGridCellBeginEditEventArgs>(action.DoCellBeginEdit);
            this.MainGrid.Change += new System.EventHandler(action.DoDataChange);
            // DoContextMenu receives DataGridContextMenuEventArgs when the grid raises its
            // ContextMenu event.
            this.MainGrid.ContextMenu += new System.EventHandler<Galbenia.Windows.Controls.DataGridContextMenuEventArgs>(action.DoContextMenu);
            // SummaryChanged is a separate grid event from Change and has its own handler,
            // DoSummaryChanged.
            this.MainGrid.SummaryChanged += new System.EventHandler(action.DoSummaryChanged);
            this.edtAccount.Change += new System.EventHandler(action.DoDataChange);
            this.edtAccountTotal.Change += new System.EventHandler(action.DoDataChange);
        }
        
        /// <summary>
        /// The constructor does nothing, so every control field stays null until InitializeAction
        /// assigns it.
        /// </summary>
        public BillOtherGatheringForm()
        {
        }
    }
}
