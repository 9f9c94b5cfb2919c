/*
 * Binds a bill-editing window's toolbar, popup menus, header editors, sixteen user-defined editors
 * and detail grid to typed fields, then routes their events to methods of the window's action
 * object. InitializeAction works in two phases: it first fetches every declared control by name
 * through GetControl, then casts the form's Action to BillBuyFeeListAction and subscribes that
 * object's handlers. The fetches must come first, because each subscription reads a field that
 * stays null until its lookup assigns it. The form class holds no logic of its own; behaviour
 * lives in the action, and edits from most editors reach it through one shared DoDataChange
 * handler.
 */
namespace IndustryTradeClient.BuyManage.Bills {
    
    
    /// <summary>
    /// <para>购入费用清单</para>
    /// </summary>
    public class BillBuyFeeListForm : Galbenia.Windows.Controls.Form {
        
        internal Grasp.IndustryTrade.Controls.CMControls.CMToolButton btnNew;
        
        internal Grasp.IndustryTrade.Controls.CMControls.CMToolButton btnModify;
        
        internal Grasp.IndustryTrade.Controls.CMControls.CMToolButton btnCancel;
        
        internal Grasp.IndustryTrade.Controls.CMControls.CMToolButton btnDelete;
        
        internal Grasp.IndustryTrade.Controls.CMControls.CMToolButton btnSave;
        
        /// <summary>
        /// Holds the two save menu items below; InitializeAction wires meSaveBill to the same
        /// handler as btnSave and meSaveToDraft to a separate one.
        /// </summary>
        internal Galbenia.Windows.Controls.PopupMenu pmSaveBill;
        
        internal Galbenia.Windows.Controls.MenuItem meSaveBill;
        
        /// <summary>
        /// Goes to DobtnSaveAsClick, the only save entry point not shared with btnSave, so changing
        /// that handler affects this menu item alone.
        /// </summary>
        internal Galbenia.Windows.Controls.MenuItem meSaveToDraft;
        
        /// <summary>
        /// Shares DobtnAuditing with meAuditBill, so clicking the button or that menu item runs the
        /// same audit code.
        /// </summary>
        internal Grasp.IndustryTrade.Controls.CMControls.CMToolButton btnAuditing;
        
        internal Galbenia.Windows.Controls.PopupMenu pmAuditBill;
        
        internal Galbenia.Windows.Controls.MenuItem meAuditBill;
        
        /// <summary>
        /// This item and meReAuditBill each have their own handler, DobtnUnAuditing and
        /// DobtnReAuditing, while auditing itself has two entry points leading to one handler.
        /// </summary>
        internal Galbenia.Windows.Controls.MenuItem meUnAuditBill;
        
        internal Galbenia.Windows.Controls.MenuItem meReAuditBill;
        
        /// <summary>
        /// InitializeAction attaches no Click handler to this button; of the pmView items only
        /// meViewVoucher gets one, and meViewNextBill is fetched without any subscription.
        /// </summary>
        internal Grasp.IndustryTrade.Controls.CMControls.CMToolMenuButton btnView;
        
        internal Galbenia.Windows.Controls.PopupMenu pmView;
        
        internal Galbenia.Windows.Controls.MenuItem meViewVoucher;
        
        internal Galbenia.Windows.Controls.MenuItem meViewNextBill;
        
        internal Grasp.IndustryTrade.Controls.CMControls.CMToolMenuButton btnIntfCommon;
        
        /// <summary>
        /// None of this popup's items are fetched into fields, so code that needs them has to look
        /// them up by name.
        /// </summary>
        internal Galbenia.Windows.Controls.PopupMenu pmIntfBillMenu;
        
        internal Grasp.IndustryTrade.Controls.CMControls.CMToolPrintButton btnPrint;
        
        /// <summary>
        /// Fetched alongside btnPrint, but neither of the two receives an event subscription in
        /// InitializeAction.
        /// </summary>
        internal Grasp.IndustryTrade.Controls.CMControls.CMReportAction printAction;
        
        /// <summary>
        /// Clicks go to DobtnCloseClick, which is separate from the form-level Closing event
        /// handled by DoFormCloseing.
        /// </summary>
        internal Grasp.IndustryTrade.Controls.CMControls.CMToolButton btnClose;
        
        internal Grasp.IndustryTrade.Controls.CMControls.CMTitleLable LbTitle;
        
        internal Galbenia.Windows.Controls.Image imgAudit;
        
        internal Galbenia.Windows.Controls.Image imgBillMark;
        
        internal Galbenia.Windows.Controls.CheckBox ckbShowPopTip;
        
        internal Galbenia.Windows.Controls.Label lbPrintCount;
        
        /// <summary>
        /// Change goes to the shared DoDataChange handler, and LostFocus additionally runs
        /// DoBillDateLostFocus when focus leaves the editor, separately from the Change
        /// notifications.
        /// </summary>
        internal Galbenia.Windows.Controls.DateEdit edtBillDate;
        
        /// <summary>
        /// Its embedded button raises ButtonClick, handled by DoedtBillNumberClick, in addition to
        /// the shared Change handler.
        /// </summary>
        internal Galbenia.Windows.Controls.ButtonEdit edtBillNumber;
        
        internal Galbenia.Windows.Controls.Label lbAuditor;
        
        /// <summary>
        /// The only selector with a SelectorInit subscription (DoBtypeSelectorInit); it also
        /// reports selections to DoBTypeSelected and edits to DoDataChange.
        /// </summary>
        internal Galbenia.Windows.Controls.XWSelectorEdit edtBType;
        
        /// <summary>
        /// Only Change is subscribed here, so picking a value triggers no selection-specific
        /// handler, unlike edtBType, edtEType, edtDType and edtMType.
        /// </summary>
        internal Galbenia.Windows.Controls.XWSelectorEdit edtSettleBType;
        
        internal Galbenia.Windows.Controls.XWSelectorEdit edtEType;
        
        internal Galbenia.Windows.Controls.XWSelectorEdit edtDType;
        
        internal Galbenia.Windows.Controls.XWSelectorEdit edtMType;
        
        /// <summary>
        /// Besides Change, KeyDown is forwarded to DoSummaryKeyDown with
        /// System.Windows.Input.KeyEventArgs; it is the only keyboard subscription on this form.
        /// </summary>
        internal Galbenia.Windows.Controls.XWSelectorEdit edtSummary;
        
        internal Galbenia.Windows.Controls.HBlock hbImgBtn1;
        
        internal Galbenia.Windows.Controls.XWSelectorEdit edtAccount;
        
        internal Galbenia.Windows.Controls.NumberEdit edtAccountTotal;
        
        internal Galbenia.Windows.Controls.DateEdit dtpGatheringDate;
        
        internal Galbenia.Windows.Controls.VBlock blkUserDefined;
        
        /// <summary>
        /// The sixteen user-defined editors come in three kinds: 01 to 10 are selectors, 11 to 13
        /// date editors and 14 to 16 number editors, and all sixteen send Change to the same
        /// DoDataChange handler.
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
        /// The detail grid has three subscriptions: CellBeginEdit to DoCellBeginEdit, Change to
        /// DoDataChange and ContextMenu to DoContextMenu.
        /// </summary>
        internal Grasp.IndustryTrade.Controls.CMControls.CMXWGrid MainGrid;
        
        /// <summary>
        /// DebuggerNonUserCode makes the debugger treat this method as non-user code and step over
        /// it.
        /// </summary>
        [System.Diagnostics.DebuggerNonUserCodeAttribute()]
        protected override void InitializeAction() {
            // Each lookup passes the field's own name as the control name, so a field and its
            // control must be renamed together.
            this.btnNew = base.GetControl<Grasp.IndustryTrade.Controls.CMControls.CMToolButton>("btnNew");
            this.btnModify = base.GetControl<Grasp.IndustryTrade.Controls.CMControls.CMToolButton>("btnModify");
            this.btnCancel = base.GetControl<Grasp.IndustryTrade.Controls.CMControls.CMToolButton>("btnCancel");
            this.btnDelete = base.GetControl<Grasp.IndustryTrade.Controls.CMControls.CMToolButton>("btnDelete");
            this.btnSave = base.GetControl<Grasp.IndustryTrade.Controls.CMControls.CMToolButton>("btnSave");
            this.pmSaveBill = base.GetControl<Galbenia.Windows.Controls.PopupMenu>("pmSaveBill");
            this.meSaveBill = base.GetControl<Galbenia.Windows.Controls.MenuItem>("meSaveBill");
            this.meSaveToDraft = base.GetControl<Galbenia.Windows.Controls.MenuItem>("meSaveToDraft");
            this.btnAuditing = base.GetControl<Grasp.IndustryTrade.Controls.CMControls.CMToolButton>("btnAuditing");
            this.pmAuditBill = base.GetControl<Galbenia.Windows.Controls.PopupMenu>("pmAuditBill");
            this.meAuditBill = base.GetControl<Galbenia.Windows.Controls.MenuItem>("meAuditBill");
            this.meUnAuditBill = base.GetControl<Galbenia.Windows.Controls.MenuItem>("meUnAuditBill");
            this.meReAuditBill = base.GetControl<Galbenia.Windows.Controls.MenuItem>("meReAuditBill");
            this.btnView = base.GetControl<Grasp.IndustryTrade.Controls.CMControls.CMToolMenuButton>("btnView");
            this.pmView = base.GetControl<Galbenia.Windows.Controls.PopupMenu>("pmView");
            this.meViewVoucher = base.GetControl<Galbenia.Windows.Controls.MenuItem>("meViewVoucher");
            this.meViewNextBill = base.GetControl<Galbenia.Windows.Controls.MenuItem>("meViewNextBill");
            this.btnIntfCommon = base.GetControl<Grasp.IndustryTrade.Controls.CMControls.CMToolMenuButton>("btnIntfCommon");
            this.pmIntfBillMenu = base.GetControl<Galbenia.Windows.Controls.PopupMenu>("pmIntfBillMenu");
            this.btnPrint = base.GetControl<Grasp.IndustryTrade.Controls.CMControls.CMToolPrintButton>("btnPrint");
            this.printAction = base.GetControl<Grasp.IndustryTrade.Controls.CMControls.CMReportAction>("printAction");
            this.btnClose = base.GetControl<Grasp.IndustryTrade.Controls.CMControls.CMToolButton>("btnClose");
            this.LbTitle = base.GetControl<Grasp.IndustryTrade.Controls.CMControls.CMTitleLable>("LbTitle");
            this.imgAudit = base.GetControl<Galbenia.Windows.Controls.Image>("imgAudit");
            this.imgBillMark = base.GetControl<Galbenia.Windows.Controls.Image>("imgBillMark");
            this.ckbShowPopTip = base.GetControl<Galbenia.Windows.Controls.CheckBox>("ckbShowPopTip");
            this.lbPrintCount = base.GetControl<Galbenia.Windows.Controls.Label>("lbPrintCount");
            this.edtBillDate = base.GetControl<Galbenia.Windows.Controls.DateEdit>("edtBillDate");
            this.edtBillNumber = base.GetControl<Galbenia.Windows.Controls.ButtonEdit>("edtBillNumber");
            this.lbAuditor = base.GetControl<Galbenia.Windows.Controls.Label>("lbAuditor");
            this.edtBType = base.GetControl<Galbenia.Windows.Controls.XWSelectorEdit>("edtBType");
            this.edtSettleBType = base.GetControl<Galbenia.Windows.Controls.XWSelectorEdit>("edtSettleBType");
            this.edtEType = base.GetControl<Galbenia.Windows.Controls.XWSelectorEdit>("edtEType");
            this.edtDType = base.GetControl<Galbenia.Windows.Controls.XWSelectorEdit>("edtDType");
            this.edtMType = base.GetControl<Galbenia.Windows.Controls.XWSelectorEdit>("edtMType");
            this.edtSummary = base.GetControl<Galbenia.Windows.Controls.XWSelectorEdit>("edtSummary");
            this.hbImgBtn1 = base.GetControl<Galbenia.Windows.Controls.HBlock>("hbImgBtn1");
            this.edtAccount = base.GetControl<Galbenia.Windows.Controls.XWSelectorEdit>("edtAccount");
            this.edtAccountTotal = base.GetControl<Galbenia.Windows.Controls.NumberEdit>("edtAccountTotal");
            this.dtpGatheringDate = base.GetControl<Galbenia.Windows.Controls.DateEdit>("dtpGatheringDate");
            this.blkUserDefined = base.GetControl<Galbenia.Windows.Controls.VBlock>("blkUserDefined");
            this.edtUserDefined01 = base.GetControl<Galbenia.Windows.Controls.SelectorEdit>("edtUserDefined01");
            this.edtUserDefined02 = base.GetControl<Galbenia.Windows.Controls.SelectorEdit>("edtUserDefined02");
            this.edtUserDefined03 = base.GetControl<Galbenia.Windows.Controls.SelectorEdit>("edtUserDefined03");
            this.edtUserDefined04 = base.GetControl<Galbenia.Windows.Controls.SelectorEdit>("edtUserDefined04");
            this.edtUserDefined05 = base.GetControl<Galbenia.Windows.Controls.SelectorEdit>("edtUserDefined05");
            this.edtUserDefined06 = base.GetControl<Galbenia.Windows.Controls.SelectorEdit>("edtUserDefined06");
            this.edtUserDefined07 = base.GetControl<Galbenia.Windows.Controls.SelectorEdit>("edtUserDefined07");
            this.edtUserDefined08 = base.GetControl<Galbenia.Windows.Controls.SelectorEdit>("edtUserDefined08");
            this.edtUserDefined09 = base.GetControl<Galbenia.Windows.Controls.SelectorEdit>("edtUserDefined09");
            this.edtUserDefined10 = base.GetControl<Galbenia.Windows.Controls.SelectorEdit>("edtUserDefined10");
            this.edtUserDefined11 = base.GetControl<Galbenia.Windows.Controls.DateEdit>("edtUserDefined11");
            this.edtUserDefined12 = base.GetControl<Galbenia.Windows.Controls.DateEdit>("edtUserDefined12");
            this.edtUserDefined13 = base.GetControl<Galbenia.Windows.Controls.DateEdit>("edtUserDefined13");
            this.edtUserDefined14 = base.GetControl<Galbenia.Windows.Controls.NumberEdit>("edtUserDefined14");
            this.edtUserDefined15 = base.GetControl<Galbenia.Windows.Controls.NumberEdit>("edtUserDefined15");
            this.edtUserDefined16 = base.GetControl<Galbenia.Windows.Controls.NumberEdit>("edtUserDefined16");
            this.MainGrid = base.GetControl<Grasp.IndustryTrade.Controls.CMControls.CMXWGrid>("MainGrid");
            // The explicit cast throws InvalidCastException if Action holds any other type, so
            // this form requires a BillBuyFeeListAction instance.
            BuyManage.Bills.BillBuyFeeListAction action = ((BuyManage.Bills.BillBuyFeeListAction)(this.Action));
            // DoFormCloseing receives CancelEventArgs, whose Cancel flag is how a Closing handler
            // can refuse the close.
            this.Closing += new System.EventHandler<System.ComponentModel.CancelEventArgs>(action.DoFormCloseing);
            this.Loading += new System.EventHandler(action.DoFormLoading);
            this.Loaded += new System.EventHandler(action.DoFormLoaded);
            this.btnNew.Click += new System.EventHandler(action.DobtnNewClick);
            this.btnModify.Click += new System.EventHandler(action.DobtnModifyClick);
            this.btnCancel.Click += new System.EventHandler(action.DobtnCancelClick);
            this.btnDelete.Click += new System.EventHandler(action.DobtnDeleteClick);
            // btnSave and meSaveBill share DobtnSaveClick; the handler gets the clicked control as
            // sender if it needs to tell the two apart.
            this.btnSave.Click += new System.EventHandler(action.DobtnSaveClick);
            this.meSaveBill.Click += new System.EventHandler(action.DobtnSaveClick);
            this.meSaveToDraft.Click += new System.EventHandler(action.DobtnSaveAsClick);
            this.btnAuditing.Click += new System.EventHandler(action.DobtnAuditing);
            this.meAuditBill.Click += new System.EventHandler(action.DobtnAuditing);
            this.meUnAuditBill.Click += new System.EventHandler(action.DobtnUnAuditing);
            this.meReAuditBill.Click += new System.EventHandler(action.DobtnReAuditing);
            this.meViewVoucher.Click += new System.EventHandler(action.DobtnViewVoucherClick);
            this.btnClose.Click += new System.EventHandler(action.DobtnCloseClick);
            // DoDataChange is attached to Change on every editor field and on the grid, making it
            // the common change notification; the ckbShowPopTip check box is not subscribed.
            this.edtBillDate.Change += new System.EventHandler(action.DoDataChange);
            this.edtBillDate.LostFocus += new System.EventHandler(action.DoBillDateLostFocus);
            this.edtBillNumber.Change += new System.EventHandler(action.DoDataChange);
            this.edtBillNumber.ButtonClick += new System.EventHandler(action.DoedtBillNumberClick);
            this.edtBType.Change += new System.EventHandler(action.DoDataChange);
            this.edtBType.SelectorInit += new System.EventHandler<Galbenia.Windows.Controls.SelectorInitEventArgs>(action.DoBtypeSelectorInit);
            this.edtBType.SelectorSelected += new System.EventHandler<Galbenia.Windows.Controls.SelectorSelectedEventArgs>(action.DoBTypeSelected);
            this.edtSettleBType.Change += new System.EventHandler(action.DoDataChange);
            this.edtEType.Change += new System.EventHandler(action.DoDataChange);
            // edtEType, edtDType and edtMType each get their own SelectorSelected handler rather
            // than a shared one, so selection logic differs per selector.
            this.edtEType.SelectorSelected += new System.EventHandler<Galbenia.Windows.Controls.SelectorSelectedEventArgs>(action.DoETypeSelected);
            this.edtDType.Change += new System.EventHandler(action.DoDataChange);
            this.edtDType.SelectorSelected += new System.EventHandler<Galbenia.Windows.Controls.SelectorSelectedEventArgs>(action.DoDTypeSelected);
            this.edtMType.Change += new System.EventHandler(action.DoDataChange);
            this.edtMType.SelectorSelected += new System.EventHandler<Galbenia.Windows.Controls.SelectorSelectedEventArgs>(action.DoMTypeSelected);
            this.edtSummary.KeyDown += new System.EventHandler<System.Windows.Input.KeyEventArgs>(action.DoSummaryKeyDown);
            this.edtSummary.Change += new System.EventHandler(action.DoDataChange);
            this.edtAccount.Change += new System.EventHandler(action.DoDataChange);
            this.edtAccountTotal.Change += new System.EventHandler(action.DoDataChange);
            this.dtpGatheringDate.Change += new System.EventHandler(action.DoDataChange);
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
            this.MainGrid.CellBeginEdit += new System.EventHandler<Galbenia.Windows.Controls.DataGridCellBeginEditEventArgs>(action.DoCellBeginEdit);
            this.MainGrid.Change += new System.EventHandler(action.DoDataChange);
            this.MainGrid.ContextMenu += new System.EventHandler<Galbenia.Windows.Controls.DataGridContextMenuEventArgs>(action.DoContextMenu);
        }
    }
}
