/*
 * Binds a bill-editing form to its layout and to its action object. The internal fields name the
 * toolbar buttons and popup menus, title images, header editors, sixteen user-defined inputs and
 * two detail grids. InitializeAction fills each field by looking up the layout control with the
 * same name. It then casts the form's Action to BillAllotAction and subscribes that object's
 * handlers to form lifecycle events, clicks, editor changes, selector picks and grid events. The
 * form has no logic of its own beyond this routing, and several controls share one handler, so a
 * handler change affects every control wired to it.
 */
using System;
using System.Windows;
using System.Windows.Controls.Primitives;
using System.Windows.Input;
using Galbenia.Windows.Controls;


using ClientCommonLibrary;

namespace IndustryTradeClient.StockManage.Bills
{
    public class BillAllotForm : Galbenia.Windows.Controls.Form
    {
		#region 控件申明....

        #region 工具按钮
        /// <summary>
        /// Toolbar commands for the bill's lifecycle. btnNew, btnModify, btnCancel, btnDelete and
        /// btnClose each get a dedicated Do...Click handler on the action in InitializeAction.
        /// </summary>
        internal Grasp.IndustryTrade.Controls.CMControls.CMToolButton btnNew;
        internal Grasp.IndustryTrade.Controls.CMControls.CMToolButton btnModify;
        internal Grasp.IndustryTrade.Controls.CMControls.CMToolButton btnCancel;
        internal Grasp.IndustryTrade.Controls.CMControls.CMToolButton btnDelete;
        /// <summary>
        /// btnSave and the meSaveBill menu item are both wired to DobtnSaveClick, so saving from
        /// the button or the popup runs the same code. meSaveToDraft goes to the separate
        /// DobtnSaveAsClick.
        /// </summary>
        internal Grasp.IndustryTrade.Controls.CMControls.CMToolButton btnSave;
        internal Galbenia.Windows.Controls.PopupMenu pmSaveBill;
        internal Galbenia.Windows.Controls.MenuItem meSaveBill;
        internal Galbenia.Windows.Controls.MenuItem meSaveToDraft;
        /// <summary>
        /// btnAuditing and meAuditBill share DobtnAuditing. meUnAuditBill and meReAuditBill each
        /// have their own handler, so the three audit menu items split across three methods.
        /// </summary>
        internal Grasp.IndustryTrade.Controls.CMControls.CMToolButton btnAuditing;
        internal Galbenia.Windows.Controls.PopupMenu pmAuditBill;
        internal Galbenia.Windows.Controls.MenuItem meAuditBill;
        internal Galbenia.Windows.Controls.MenuItem meUnAuditBill;
        internal Galbenia.Windows.Controls.MenuItem meReAuditBill;
        /// <summary>
        /// Wired to DobtnSerialNoClick. The serial-number image buttons and SerialGrid further down
        /// get no handler in InitializeAction.
        /// </summary>
        internal Grasp.IndustryTrade.Controls.CMControls.CMToolButton btnSerialNo;
        /// <summary>
        /// Of this menu button, its popup and its item, only pmiToBillFactStockAllot gets a Click
        /// handler (DobtnBuildBillClick). The button and pmnBuildBill are looked up but have no
        /// event attached here.
        /// </summary>
        internal Grasp.IndustryTrade.Controls.CMControls.CMToolMenuButton btnBuildBill;
        internal Galbenia.Windows.Controls.PopupMenu pmnBuildBill;
        internal Galbenia.Windows.Controls.MenuItem pmiToBillFactStockAllot;
        /// <summary>
        /// The copy menu button and pmCopyBill are fetched in InitializeAction but no event is
        /// attached to either there.
        /// </summary>
        internal Grasp.IndustryTrade.Controls.CMControls.CMToolMenuButton btnCopyBill;
        internal Galbenia.Windows.Controls.PopupMenu pmCopyBill;
        /// <summary>
        /// Only meLoadTemplate in this group is wired (to DobtnLoadTemplateClick). btnOperation and
        /// pmOperation themselves get no handler.
        /// </summary>
        internal Grasp.IndustryTrade.Controls.CMControls.CMToolMenuButton btnOperation;
        internal Galbenia.Windows.Controls.PopupMenu pmOperation;
        internal Galbenia.Windows.Controls.MenuItem meLoadTemplate;
        /// <summary>
        /// Only meViewVoucher from this view menu gets a handler. btnView, pmView, meViewPrevBill
        /// and meViewNextBill are assigned in InitializeAction with no event subscribed.
        /// </summary>
        internal Grasp.IndustryTrade.Controls.CMControls.CMToolMenuButton btnView;
        internal Galbenia.Windows.Controls.PopupMenu pmView;
        internal Galbenia.Windows.Controls.MenuItem meViewVoucher;
        internal Galbenia.Windows.Controls.MenuItem meViewPrevBill;
        internal Galbenia.Windows.Controls.MenuItem meViewNextBill;
        /// <summary>
        /// Fetched by name in InitializeAction like the rest; neither the button nor pmIntfBillMenu
        /// gets a handler there.
        /// </summary>
        internal Grasp.IndustryTrade.Controls.CMControls.CMToolMenuButton btnIntfCommon;
        internal Galbenia.Windows.Controls.PopupMenu pmIntfBillMenu;
        /// <summary>
        /// The print button and report action are looked up but not connected to any action method
        /// in InitializeAction.
        /// </summary>
        internal Grasp.IndustryTrade.Controls.CMControls.CMToolPrintButton btnPrint;
        internal Grasp.IndustryTrade.Controls.CMControls.CMReportAction printAction;
        internal Grasp.IndustryTrade.Controls.CMControls.CMToolButton btnClose;
        #endregion

        #region 标题控件
        /// <summary>
        /// Title area controls. All three are assigned in InitializeAction and none gets an event
        /// handler.
        /// </summary>
        internal Grasp.IndustryTrade.Controls.CMControls.CMTitleLable LbTitle;
        internal Galbenia.Windows.Controls.Image imgAudit;
        internal Galbenia.Windows.Controls.Image imgBillMark;
        #endregion

        #region 单头控件
        /// <summary>
        /// ckbShowPopTip, lbPrintCount and lbAuditor are assigned but not subscribed to any event
        /// in InitializeAction.
        /// </summary>
        internal Galbenia.Windows.Controls.CheckBox ckbShowPopTip;
        internal Galbenia.Windows.Controls.Label lbPrintCount;
        /// <summary>
        /// Bill date raises DoDataChange on Change and DoBillDateLostFocus on LostFocus, so a date
        /// edit reaches the action through two separate handlers.
        /// </summary>
        internal Galbenia.Windows.Controls.DateEdit edtBillDate;
        /// <summary>
        /// Besides Change, its side button is wired to DoedtBillNumberClick.
        /// </summary>
        internal Galbenia.Windows.Controls.ButtonEdit edtBillNumber;
        internal Galbenia.Windows.Controls.Label lbAuditor;
        /// <summary>
        /// edtKType2 and edtKType both send SelectorSelected to DoKTypeSelected. That handler gets
        /// the same call for either editor and can tell them apart only by its sender argument.
        /// </summary>
        internal Galbenia.Windows.Controls.XWSelectorEdit edtKType2;
        internal Galbenia.Windows.Controls.XWSelectorEdit edtEType;
        internal Galbenia.Windows.Controls.XWSelectorEdit edtDType;
        internal Galbenia.Windows.Controls.XWSelectorEdit edtKType;
        internal Galbenia.Windows.Controls.XWSelectorEdit edtSummary;
        internal Galbenia.Windows.Controls.HBlock hbImgBtn1;
        /// <summary>
        /// SelectorSelected goes to DoMTypeSelected; Change goes to the shared DoDataChange.
        /// </summary>
        internal Galbenia.Windows.Controls.XWSelectorEdit edtMType;
        /// <summary>
        /// Unlike the other selector editors, edtOType has only a Change subscription and no
        /// SelectorSelected handler.
        /// </summary>
        internal Galbenia.Windows.Controls.XWSelectorEdit edtOType;
        /// <summary>
        /// ckSetCost is subscribed twice: Click to DoSetCostClick and Change to DoDataChange. One
        /// user action on it can reach both handlers.
        /// </summary>
        internal Galbenia.Windows.Controls.CheckBox ckSetCost;
        internal Galbenia.Windows.Controls.VBlock blkUserDefined;
        /// <summary>
        /// User-defined inputs: 01–10 are selectors, 11–13 dates and 14–16 numbers. Each of the
        /// sixteen only reports Change to DoDataChange.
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
        #endregion

        #region 单身控件
        /// <summary>
        /// Main detail grid with three subscriptions: CellBeginEdit to DoCellBeginEdit, Change to
        /// DoDataChange, and ContextMenu to DoContextMenu.
        /// </summary>
        internal Grasp.IndustryTrade.Controls.CMControls.CMXWGrid MainGrid;
        /// <summary>
        /// Both image buttons and SerialGrid are looked up in InitializeAction but receive no event
        /// subscriptions there.
        /// </summary>
        internal Grasp.IndustryTrade.Controls.CMControls.CMImageButton imgBtnSerialNo;
        internal Grasp.IndustryTrade.Controls.CMControls.CMImageButton imgBtnSerialNoAdd;
        internal Grasp.IndustryTrade.Controls.CMControls.CMXWGrid SerialGrid;
        #endregion
        #endregion 
		
        /// <summary>
        /// DebuggerNonUserCode makes debuggers with Just My Code enabled step over this method.
        /// This override of the base form's hook does all control lookup and event binding for the
        /// form.
        /// </summary>
        [System.Diagnostics.DebuggerNonUserCode()]
        protected override void InitializeAction()
        {

            #region Control 初始化赋值....
            // Each lookup passes the field's own name as a string plus the expected control type.
            // Renaming a field or a layout control means changing both sides to keep them matched.
            // Every field must be assigned before the wiring below, which dereferences them.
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
            this.btnSerialNo = this.GetControl<Grasp.IndustryTrade.Controls.CMControls.CMToolButton>("btnSerialNo");
            this.btnBuildBill = this.GetControl<Grasp.IndustryTrade.Controls.CMControls.CMToolMenuButton>("btnBuildBill");
            this.pmnBuildBill = this.GetControl<Galbenia.Windows.Controls.PopupMenu>("pmnBuildBill");
            this.pmiToBillFactStockAllot = this.GetControl<Galbenia.Windows.Controls.MenuItem>("pmiToBillFactStockAllot");
            this.btnCopyBill = this.GetControl<Grasp.IndustryTrade.Controls.CMControls.CMToolMenuButton>("btnCopyBill");
            this.pmCopyBill = this.GetControl<Galbenia.Windows.Controls.PopupMenu>("pmCopyBill");
            this.btnOperation = this.GetControl<Grasp.IndustryTrade.Controls.CMControls.CMToolMenuButton>("btnOperation");
            this.pmOperation = this.GetControl<Galbenia.Windows.Controls.PopupMenu>("pmOperation");
            this.meLoadTemplate = this.GetControl<Galbenia.Windows.Controls.MenuItem>("meLoadTemplate");
            this.btnView = this.GetControl<Grasp.IndustryTrade.Controls.CMControls.CMToolMenuButton>("btnView");
            this.pmView = this.GetControl<Galbenia.Windows.Controls.PopupMenu>("pmView");
            this.meViewVoucher = this.GetControl<Galbenia.Windows.Controls.MenuItem>("meViewVoucher");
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
            this.edtKType2 = this.GetControl<Galbenia.Windows.Controls.XWSelectorEdit>("edtKType2");
            this.edtEType = this.GetControl<Galbenia.Windows.Controls.XWSelectorEdit>("edtEType");
            this.edtDType = this.GetControl<Galbenia.Windows.Controls.XWSelectorEdit>("edtDType");
            this.edtKType = this.GetControl<Galbenia.Windows.Controls.XWSelectorEdit>("edtKType");
            this.edtSummary = this.GetControl<Galbenia.Windows.Controls.XWSelectorEdit>("edtSummary");
            this.hbImgBtn1 = this.GetControl<Galbenia.Windows.Controls.HBlock>("hbImgBtn1");
            this.edtMType = this.GetControl<Galbenia.Windows.Controls.XWSelectorEdit>("edtMType");
            this.edtOType = this.GetControl<Galbenia.Windows.Controls.XWSelectorEdit>("edtOType");
            this.ckSetCost = this.GetControl<Galbenia.Windows.Controls.CheckBox>("ckSetCost");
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
            this.imgBtnSerialNo = this.GetControl<Grasp.IndustryTrade.Controls.CMControls.CMImageButton>("imgBtnSerialNo");
            this.imgBtnSerialNoAdd = this.GetControl<Grasp.IndustryTrade.Controls.CMControls.CMImageButton>("imgBtnSerialNoAdd");
            this.SerialGrid = this.GetControl<Grasp.IndustryTrade.Controls.CMControls.CMXWGrid>("SerialGrid");

            // Direct cast: if Action is not a BillAllotAction, an InvalidCastException is thrown
            // before any handler is attached. Every subscription below binds instance methods of
            // this one object, and the delegates keep it referenced by the controls.
            BillAllotAction action = ((BillAllotAction)(this.Action));
            // Closing uses CancelEventArgs, so DoFormCloseing can set Cancel to stop the form from
            // closing.
            this.Closing += new System.EventHandler<System.ComponentModel.CancelEventArgs>(action.DoFormCloseing);
            // Loading and Loaded are separate form events, each with its own handler on the
            // action.
            this.Loading += new System.EventHandler(action.DoFormLoading);
            this.Loaded += new System.EventHandler(action.DoFormLoaded);
            // From here on, each control's events are bound to action methods. Any method named
            // here must exist on BillAllotAction with a matching signature, or the code does not
            // compile.
            this.btnNew.Click += new System.EventHandler(action.DobtnNewClick);
            this.btnModify.Click += new System.EventHandler(action.DobtnModifyClick);
            this.btnCancel.Click += new System.EventHandler(action.DobtnCancelClick);
            this.btnDelete.Click += new System.EventHandler(action.DobtnDeleteClick);
            this.btnSave.Click += new System.EventHandler(action.DobtnSaveClick);
            this.meSaveBill.Click += new System.EventHandler(action.DobtnSaveClick);
            this.meSaveToDraft.Click += new System.EventHandler(action.DobtnSaveAsClick);
            this.btnAuditing.Click += new System.EventHandler(action.DobtnAuditing);
            this.meAuditBill.Click += new System.EventHandler(action.DobtnAuditing);
            this.meUnAuditBill.Click += new System.EventHandler(action.DobtnUnAuditing);
            this.meReAuditBill.Click += new System.EventHandler(action.DobtnReAuditing);
            this.btnSerialNo.Click += new System.EventHandler(action.DobtnSerialNoClick);
            this.pmiToBillFactStockAllot.Click += new System.EventHandler(action.DobtnBuildBillClick);
            this.meLoadTemplate.Click += new System.EventHandler(action.DobtnLoadTemplateClick);
            this.meViewVoucher.Click += new System.EventHandler(action.DobtnViewVoucherClick);
            this.btnClose.Click += new System.EventHandler(action.DobtnCloseClick);
            // DoDataChange is the Change handler for 27 sources in all: every header editor,
            // ckSetCost, the sixteen user-defined inputs and MainGrid. It receives only sender and
            // plain EventArgs.
            this.edtBillDate.Change += new System.EventHandler(action.DoDataChange);
            this.edtBillDate.LostFocus += new System.EventHandler(action.DoBillDateLostFocus);
            this.edtBillNumber.Change += new System.EventHandler(action.DoDataChange);
            this.edtBillNumber.ButtonClick += new System.EventHandler(action.DoedtBillNumberClick);
            this.edtKType2.Change += new System.EventHandler(action.DoDataChange);
            // SelectorSelected uses the generic EventHandler with SelectorSelectedEventArgs, so
            // the selection handlers take that argument type rather than plain EventArgs.
            this.edtKType2.SelectorSelected += new System.EventHandler<Galbenia.Windows.Controls.SelectorSelectedEventArgs>(action.DoKTypeSelected);
            this.edtEType.Change += new System.EventHandler(action.DoDataChange);
            this.edtEType.SelectorSelected += new System.EventHandler<Galbenia.Windows.Controls.SelectorSelectedEventArgs>(action.DoETypeSelected);
            this.edtDType.Change += new System.EventHandler(action.DoDataChange);
            this.edtDType.SelectorSelected += new System.EventHandler<Galbenia.Windows.Controls.SelectorSelectedEventArgs>(action.DoDTypeSelected);
            this.edtKType.Change += new System.EventHandler(action.DoDataChange);
            this.edtKType.SelectorSelected += new System.EventHandler<Galbenia.Windows.Controls.SelectorSelectedEventArgs>(action.DoKTypeSelected);
            // KeyDown passes System.Windows.Input.KeyEventArgs to DoSummaryKeyDown; edtSummary has
            // no SelectorSelected handler.
            this.edtSummary.KeyDown += new System.EventHandler<System.Windows.Input.KeyEventArgs>(action.DoSummaryKeyDown);
            this.edtSummary.Change += new System.EventHandler(action.DoDataChange);
            this.edtMType.Change += new System.EventHandler(action.DoDataChange);
            this.edtMType.SelectorSelected += new System.EventHandler<Galbenia.Windows.Controls.SelectorSelectedEventArgs>(action.DoMTypeSelected);
            this.edtOType.Change += new System.EventHandler(action.DoDataChange);
            this.ckSetCost.Click += new System.EventHandler(action.DoSetCostClick);
            this.ckSetCost.Change += new System.EventHandler(action.DoDataChange);
            // The sixteen user-defined inputs get only a Change subscription each, all to
            // DoDataChange.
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
            // CellBeginEdit and ContextMenu pass grid-specific argument types, while the grid's
            // Change shares DoDataChange with the header.
            this.MainGrid.CellBeginEdit += new System.EventHandler<Galbenia.Windows.Controls.DataGridCellBeginEditEventArgs>(action.DoCellBeginEdit);
            this.MainGrid.Change += new System.EventHandler(action.DoDataChange);
            this.MainGrid.ContextMenu += new System.EventHandler<Galbenia.Windows.Controls.DataGridContextMenuEventArgs>(action.DoContextMenu);

            #endregion
        }
    }
}
