/*
 * Binds a bill-editing form to its BillMoneyChangeAction. InitializeAction resolves each declared
 * control by its string name and casts it to the field's type, then attaches the action's methods
 * to form, toolbar, menu, header-field and grid events. Control flows from user events into the
 * action, which can reach the controls through these internal fields. Most editors feed one shared
 * change handler, while selection, focus, key, save and audit events get dedicated ones. The
 * method must run once, after the controls named here exist and while Action holds a
 * BillMoneyChangeAction.
 */
namespace IndustryTradeClient.CAManage.Bills {
    
    
    public class BillMoneyChangeForm : Galbenia.Windows.Controls.Form {

        internal Grasp.IndustryTrade.Controls.CMControls.CMToolButton btnNew;
        internal Grasp.IndustryTrade.Controls.CMControls.CMToolButton btnModify;
        internal Grasp.IndustryTrade.Controls.CMControls.CMToolButton btnCancel;
        internal Grasp.IndustryTrade.Controls.CMControls.CMToolButton btnDelete;
        internal Grasp.IndustryTrade.Controls.CMControls.CMToolButton btnSave;
        internal Galbenia.Windows.Controls.PopupMenu pmSaveBill;
        internal Galbenia.Windows.Controls.MenuItem meSaveBill;
        internal Galbenia.Windows.Controls.MenuItem meSaveToDraft;
        internal Grasp.IndustryTrade.Controls.CMControls.CMToolButton btnAuditing;
        internal Galbenia.Windows.Controls.PopupMenu pmAuditBill;
        internal Galbenia.Windows.Controls.MenuItem meAuditBill;
        internal Galbenia.Windows.Controls.MenuItem meUnAuditBill;
        internal Galbenia.Windows.Controls.MenuItem meReAuditBill;
        internal Grasp.IndustryTrade.Controls.CMControls.CMToolMenuButton btnView;
        internal Galbenia.Windows.Controls.PopupMenu pmView;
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
        internal Galbenia.Windows.Controls.XWSelectorEdit edtEType;
        internal Galbenia.Windows.Controls.XWSelectorEdit edtDType;
        internal Galbenia.Windows.Controls.XWSelectorEdit edtAccount;
        internal Galbenia.Windows.Controls.TextEdit edtCustom1;
        internal Galbenia.Windows.Controls.HBlock hbImgBtn1;
        internal Galbenia.Windows.Controls.XWSelectorEdit edtMType;
        internal Galbenia.Windows.Controls.XWSelectorEdit edtSummary;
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
        internal Grasp.IndustryTrade.Controls.CMControls.CMXWGrid MainGrid;

        /// <summary>
        /// DebuggerNonUserCode marks the method as non-user code, so with Just My Code enabled the
        /// debugger steps over it rather than into it.
        /// </summary>
        [System.Diagnostics.DebuggerNonUserCodeAttribute()]
        protected override void InitializeAction() {
            // Each lookup passes the field's own name as the key and casts the result. A control
            // of another type throws InvalidCastException here. A null result is stored silently
            // and only fails, with a NullReferenceException, when a handler is attached to that
            // field below.
            this.btnNew = ((Grasp.IndustryTrade.Controls.CMControls.CMToolButton)(this.GetControl("btnNew")));
            this.btnModify = ((Grasp.IndustryTrade.Controls.CMControls.CMToolButton)(this.GetControl("btnModify")));
            this.btnCancel = ((Grasp.IndustryTrade.Controls.CMControls.CMToolButton)(this.GetControl("btnCancel")));
            this.btnDelete = ((Grasp.IndustryTrade.Controls.CMControls.CMToolButton)(this.GetControl("btnDelete")));
            this.btnSave = ((Grasp.IndustryTrade.Controls.CMControls.CMToolButton)(this.GetControl("btnSave")));
            // Popup menus and menu items are looked up like the buttons. Of these, only
            // meSaveBill, meSaveToDraft, meAuditBill, meUnAuditBill, meReAuditBill and
            // meViewVoucher get Click handlers in this method.
            this.pmSaveBill = ((Galbenia.Windows.Controls.PopupMenu)(this.GetControl("pmSaveBill")));
            this.meSaveBill = ((Galbenia.Windows.Controls.MenuItem)(this.GetControl("meSaveBill")));
            this.meSaveToDraft = ((Galbenia.Windows.Controls.MenuItem)(this.GetControl("meSaveToDraft")));
            this.btnAuditing = ((Grasp.IndustryTrade.Controls.CMControls.CMToolButton)(this.GetControl("btnAuditing")));
            this.pmAuditBill = ((Galbenia.Windows.Controls.PopupMenu)(this.GetControl("pmAuditBill")));
            this.meAuditBill = ((Galbenia.Windows.Controls.MenuItem)(this.GetControl("meAuditBill")));
            this.meUnAuditBill = ((Galbenia.Windows.Controls.MenuItem)(this.GetControl("meUnAuditBill")));
            this.meReAuditBill = ((Galbenia.Windows.Controls.MenuItem)(this.GetControl("meReAuditBill")));
            // btnView and btnIntfCommon are CMToolMenuButton controls, and this method attaches no
            // handler to them, to pmView or to pmIntfBillMenu.
            this.btnView = ((Grasp.IndustryTrade.Controls.CMControls.CMToolMenuButton)(this.GetControl("btnView")));
            this.pmView = ((Galbenia.Windows.Controls.PopupMenu)(this.GetControl("pmView")));
            this.meViewVoucher = ((Galbenia.Windows.Controls.MenuItem)(this.GetControl("meViewVoucher")));
            this.btnIntfCommon = ((Grasp.IndustryTrade.Controls.CMControls.CMToolMenuButton)(this.GetControl("btnIntfCommon")));
            this.pmIntfBillMenu = ((Galbenia.Windows.Controls.PopupMenu)(this.GetControl("pmIntfBillMenu")));
            // btnPrint and printAction get no event handler in this method; they are only stored
            // so that other code can reach them through the fields.
            this.btnPrint = ((Grasp.IndustryTrade.Controls.CMControls.CMToolPrintButton)(this.GetControl("btnPrint")));
            this.printAction = ((Grasp.IndustryTrade.Controls.CMControls.CMReportAction)(this.GetControl("printAction")));
            this.btnClose = ((Grasp.IndustryTrade.Controls.CMControls.CMToolButton)(this.GetControl("btnClose")));
            this.LbTitle = ((Grasp.IndustryTrade.Controls.CMControls.CMTitleLable)(this.GetControl("LbTitle")));
            // None of the images, the checkbox or the labels is subscribed to here, so the state
            // of ckbShowPopTip reaches the action only if the action reads the field.
            this.imgAudit = ((Galbenia.Windows.Controls.Image)(this.GetControl("imgAudit")));
            this.imgBillMark = ((Galbenia.Windows.Controls.Image)(this.GetControl("imgBillMark")));
            this.ckbShowPopTip = ((Galbenia.Windows.Controls.CheckBox)(this.GetControl("ckbShowPopTip")));
            this.lbPrintCount = ((Galbenia.Windows.Controls.Label)(this.GetControl("lbPrintCount")));
            this.edtBillDate = ((Galbenia.Windows.Controls.DateEdit)(this.GetControl("edtBillDate")));
            this.edtBillNumber = ((Galbenia.Windows.Controls.ButtonEdit)(this.GetControl("edtBillNumber")));
            this.lbAuditor = ((Galbenia.Windows.Controls.Label)(this.GetControl("lbAuditor")));
            this.edtEType = ((Galbenia.Windows.Controls.XWSelectorEdit)(this.GetControl("edtEType")));
            this.edtDType = ((Galbenia.Windows.Controls.XWSelectorEdit)(this.GetControl("edtDType")));
            this.edtAccount = ((Galbenia.Windows.Controls.XWSelectorEdit)(this.GetControl("edtAccount")));
            this.edtCustom1 = ((Galbenia.Windows.Controls.TextEdit)(this.GetControl("edtCustom1")));
            this.hbImgBtn1 = ((Galbenia.Windows.Controls.HBlock)(this.GetControl("hbImgBtn1")));
            this.edtMType = ((Galbenia.Windows.Controls.XWSelectorEdit)(this.GetControl("edtMType")));
            this.edtSummary = ((Galbenia.Windows.Controls.XWSelectorEdit)(this.GetControl("edtSummary")));
            // blkUserDefined is a VBlock. The sixteen user-defined editors that follow are ten
            // SelectorEdit (01 to 10), three DateEdit (11 to 13) and three NumberEdit (14 to 16).
            // Changing a control's type in the layout without changing its field here breaks that
            // cast.
            this.blkUserDefined = ((Galbenia.Windows.Controls.VBlock)(this.GetControl("blkUserDefined")));
            this.edtUserDefined01 = ((Galbenia.Windows.Controls.SelectorEdit)(this.GetControl("edtUserDefined01")));
            this.edtUserDefined02 = ((Galbenia.Windows.Controls.SelectorEdit)(this.GetControl("edtUserDefined02")));
            this.edtUserDefined03 = ((Galbenia.Windows.Controls.SelectorEdit)(this.GetControl("edtUserDefined03")));
            this.edtUserDefined04 = ((Galbenia.Windows.Controls.SelectorEdit)(this.GetControl("edtUserDefined04")));
            this.edtUserDefined05 = ((Galbenia.Windows.Controls.SelectorEdit)(this.GetControl("edtUserDefined05")));
            this.edtUserDefined06 = ((Galbenia.Windows.Controls.SelectorEdit)(this.GetControl("edtUserDefined06")));
            this.edtUserDefined07 = ((Galbenia.Windows.Controls.SelectorEdit)(this.GetControl("edtUserDefined07")));
            this.edtUserDefined08 = ((Galbenia.Windows.Controls.SelectorEdit)(this.GetControl("edtUserDefined08")));
            this.edtUserDefined09 = ((Galbenia.Windows.Controls.SelectorEdit)(this.GetControl("edtUserDefined09")));
            this.edtUserDefined10 = ((Galbenia.Windows.Controls.SelectorEdit)(this.GetControl("edtUserDefined10")));
            this.edtUserDefined11 = ((Galbenia.Windows.Controls.DateEdit)(this.GetControl("edtUserDefined11")));
            this.edtUserDefined12 = ((Galbenia.Windows.Controls.DateEdit)(this.GetControl("edtUserDefined12")));
            this.edtUserDefined13 = ((Galbenia.Windows.Controls.DateEdit)(this.GetControl("edtUserDefined13")));
            this.edtUserDefined14 = ((Galbenia.Windows.Controls.NumberEdit)(this.GetControl("edtUserDefined14")));
            this.edtUserDefined15 = ((Galbenia.Windows.Controls.NumberEdit)(this.GetControl("edtUserDefined15")));
            this.edtUserDefined16 = ((Galbenia.Windows.Controls.NumberEdit)(this.GetControl("edtUserDefined16")));
            this.MainGrid = ((Grasp.IndustryTrade.Controls.CMControls.CMXWGrid)(this.GetControl("MainGrid")));
            // The form's Action is cast to the concrete BillMoneyChangeAction so that its handler
            // methods can be referenced. Any other action type throws InvalidCastException here,
            // after every control field is assigned but before any handler is attached.
            global::IndustryTradeClient.CAManage.Bills.BillMoneyChangeAction action = ((global::IndustryTradeClient.CAManage.Bills.BillMoneyChangeAction)(this.Action));
            // Closing carries CancelEventArgs, which lets DoFormCloseing set Cancel to keep the
            // form open.
            this.Closing += new System.EventHandler<System.ComponentModel.CancelEventArgs>(action.DoFormCloseing);
            // Loading and Loaded go to separate handlers; the order between them is set by when
            // the form raises them, not by the order of subscription here.
            this.Loading += new System.EventHandler(action.DoFormLoading);
            this.Loaded += new System.EventHandler(action.DoFormLoaded);
            // Each += adds one subscription, so running this method twice on the same form would
            // make every handler run twice per event.
            this.btnNew.Click += new System.EventHandler(action.DobtnNewClick);
            this.btnModify.Click += new System.EventHandler(action.DobtnModifyClick);
            this.btnCancel.Click += new System.EventHandler(action.DobtnCancelClick);
            this.btnDelete.Click += new System.EventHandler(action.DobtnDeleteClick);
            // btnSave and meSaveBill share DobtnSaveClick, so the button and the menu entry save
            // the same way; meSaveToDraft goes to DobtnSaveAsClick instead.
            this.btnSave.Click += new System.EventHandler(action.DobtnSaveClick);
            this.meSaveBill.Click += new System.EventHandler(action.DobtnSaveClick);
            this.meSaveToDraft.Click += new System.EventHandler(action.DobtnSaveAsClick);
            // btnAuditing and meAuditBill likewise share DobtnAuditing, while un-audit and
            // re-audit each have their own handler.
            this.btnAuditing.Click += new System.EventHandler(action.DobtnAuditing);
            this.meAuditBill.Click += new System.EventHandler(action.DobtnAuditing);
            this.meUnAuditBill.Click += new System.EventHandler(action.DobtnUnAuditing);
            this.meReAuditBill.Click += new System.EventHandler(action.DobtnReAuditing);
            this.meViewVoucher.Click += new System.EventHandler(action.DobtnViewVoucherClick);
            this.btnClose.Click += new System.EventHandler(action.DobtnCloseClick);
            // DoDataChange is attached to Change on every editor from edtBillDate through
            // edtUserDefined16 and on MainGrid. That makes twenty-five sources for one handler, so
            // any logic in it applies to all of them alike unless it inspects the sender.
            this.edtBillDate.Change += new System.EventHandler(action.DoDataChange);
            // edtBillDate reports both Change and LostFocus to different handlers, so a single
            // edit followed by leaving the field reaches the action twice.
            this.edtBillDate.LostFocus += new System.EventHandler(action.DoBillDateLostFocus);
            this.edtBillNumber.Change += new System.EventHandler(action.DoDataChange);
            // edtBillNumber's ButtonClick runs DoedtBillNumberClick, separately from its Change
            // notification.
            this.edtBillNumber.ButtonClick += new System.EventHandler(action.DoedtBillNumberClick);
            this.edtEType.Change += new System.EventHandler(action.DoDataChange);
            // edtEType, edtDType and edtMType each pair the shared change handler with their own
            // SelectorSelected handler that receives SelectorSelectedEventArgs. edtAccount below
            // gets only the change handler, so picking an account runs no selection-specific
            // handler from this method.
            this.edtEType.SelectorSelected += new System.EventHandler<Galbenia.Windows.Controls.SelectorSelectedEventArgs>(action.DoETypeSelected);
            this.edtDType.Change += new System.EventHandler(action.DoDataChange);
            this.edtDType.SelectorSelected += new System.EventHandler<Galbenia.Windows.Controls.SelectorSelectedEventArgs>(action.DoDTypeSelected);
            this.edtAccount.Change += new System.EventHandler(action.DoDataChange);
            this.edtCustom1.Change += new System.EventHandler(action.DoDataChange);
            this.edtMType.Change += new System.EventHandler(action.DoDataChange);
            this.edtMType.SelectorSelected += new System.EventHandler<Galbenia.Windows.Controls.SelectorSelectedEventArgs>(action.DoMTypeSelected);
            // edtSummary alone has a KeyDown handler, taking System.Windows.Input.KeyEventArgs, in
            // addition to its change handler.
            this.edtSummary.KeyDown += new System.EventHandler<System.Windows.Input.KeyEventArgs>(action.DoSummaryKeyDown);
            this.edtSummary.Change += new System.EventHandler(action.DoDataChange);
            // The sixteen user-defined editors feed only DoDataChange; none of them has a
            // selection, key or focus handler here.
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
            // CellBeginEdit goes to DoCellBeginEdit with DataGridCellBeginEditEventArgs. Grid
            // changes share DoDataChange with the header editors, and ContextMenu goes to
            // DoContextMenu with DataGridContextMenuEventArgs.
            this.MainGrid.CellBeginEdit += new System.EventHandler<Galbenia.Windows.Controls.DataGridCellBeginEditEventArgs>(action.DoCellBeginEdit);
            this.MainGrid.Change += new System.EventHandler(action.DoDataChange);
            this.MainGrid.ContextMenu += new System.EventHandler<Galbenia.Windows.Controls.DataGridContextMenuEventArgs>(action.DoContextMenu);
        }
    }
}
