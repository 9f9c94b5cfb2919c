/*
 * Binds the named controls of a commission settlement bill layout to typed fields and routes their
 * events to a BillCommissionSettleAction, which holds the handling logic. InitializeAction first
 * looks up each control by name through GetControl, then casts the form's Action to the settlement
 * action type and subscribes its handlers to form lifecycle events, toolbar and menu clicks,
 * header editors and the main grid. Every editable header field, each user-defined field and the
 * grid send Change to one shared DoDataChange handler. Selector picks, lost focus, key presses and
 * grid-specific events get their own handlers. The form keeps no state beyond these control
 * references.
 */
using System;
using Galbenia.Windows.Controls;
using Grasp.IndustryTrade.Controls;
using Grasp.IndustryTrade.Controls.CMControls;
using Galbenia.Windows.Controls.Primitives;
using System.Windows;

namespace IndustryTradeClient.SaleManage.Bills
{
    /// <summary>
    /// 佣金结算单
    /// </summary>
    public class BillCommissionSettleForm : Form
    {
        #region 控件声明
        /// <summary>
        /// Basic bill lifecycle buttons; InitializeAction gives btnNew, btnModify, btnCancel and
        /// btnDelete one separate action handler each.
        /// </summary>
        internal CMToolButton btnNew;
        internal CMToolButton btnModify;
        internal CMToolButton btnCancel;
        internal CMToolButton btnDelete;
        /// <summary>
        /// btnSave and the meSaveBill item under pmSaveBill both call DobtnSaveClick, so either
        /// path runs the same save; meSaveToDraft calls DobtnSaveAsClick instead.
        /// </summary>
        internal CMToolButton btnSave;
        internal PopupMenu pmSaveBill;
        internal MenuItem meSaveBill;
        internal MenuItem meSaveToDraft;
        /// <summary>
        /// btnAuditing and meAuditBill share DobtnAuditing; meUnAuditBill and meReAuditBill each
        /// call their own handler.
        /// </summary>
        internal CMToolButton btnAuditing;
        internal PopupMenu pmAuditBill;
        internal MenuItem meAuditBill;
        internal MenuItem meUnAuditBill;
        internal MenuItem meReAuditBill;
        internal CMToolButton btnLoadFromOther;
        /// <summary>
        /// Of the items under pmnBuildBill, pmiToBillSaleInvoice is the one given a click handler
        /// here (DopmiToBillSaleInvoiceClick).
        /// </summary>
        internal CMToolMenuButton btnBuildBill;
        internal PopupMenu pmnBuildBill;
        internal MenuItem pmiToBillSaleInvoice;
        /// <summary>
        /// meAccount under pmOperation is wired to DobtnAccountClick.
        /// </summary>
        internal CMToolMenuButton btnOperation;
        internal PopupMenu pmOperation;
        internal MenuItem meAccount;
        /// <summary>
        /// meViewVoucher is wired to DobtnViewVoucherClick.
        /// </summary>
        internal CMToolMenuButton btnView;
        internal PopupMenu pmView;
        internal MenuItem meViewVoucher;
        internal MenuItem meViewPrevBill;
        internal MenuItem meViewNextBill;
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
        /// <summary>
        /// The bill date raises both Change, through DoDataChange, and LostFocus, through
        /// DoBillDateLostFocus.
        /// </summary>
        internal DateEdit edtBillDate;
        /// <summary>
        /// Declared as ButtonEdit so its ButtonClick can be wired to DoedtBillNumberClick alongside
        /// the shared Change handler.
        /// </summary>
        internal ButtonEdit edtBillNumber;
        internal Label lbAuditor;
        /// <summary>
        /// edtBType and edtSettleBType are the only selectors that also get a SelectorInit handler
        /// (DoBtypeSelectorInit, DoSettleBtypeSelectorInit) before their SelectorSelected handler.
        /// </summary>
        internal XWSelectorEdit edtBType;
        internal XWSelectorEdit edtSettleBType;
        /// <summary>
        /// edtEType, edtDType and edtMType each get Change plus one SelectorSelected handler, with
        /// no SelectorInit.
        /// </summary>
        internal XWSelectorEdit edtEType;
        internal XWSelectorEdit edtDType;
        internal HBlock hbImgBtn1;
        internal XWSelectorEdit edtMType;
        /// <summary>
        /// The summary selector has a KeyDown handler (DoSummaryKeyDown) besides Change, and no
        /// SelectorSelected handler.
        /// </summary>
        internal XWSelectorEdit edtSummary;
        internal HBlock hbImgBtn2;
        /// <summary>
        /// The account selector has three handlers: Change, SelectorSelected (DoAccountSelected)
        /// and LostFocus (DoAccountLostFocus).
        /// </summary>
        internal XWSelectorEdit edtAccount;
        /// <summary>
        /// Settlement amount; Change goes to DoDataChange and LostFocus to DoAccountTotalLostFocus.
        /// </summary>
        internal NumberEdit edtAccountTotal;
        /// <summary>
        /// Gathering date only reports Change.
        /// </summary>
        internal DateEdit dtpGatheringDate;
        internal TextEdit lbArAp;
        internal HBlock hbImgBtn3;
        internal XWSelectorEdit edtOType;
        /// <summary>
        /// edtRasureTotal and edtRealTotal each pair the shared Change handler with their own
        /// LostFocus handler (DoLostRasureTotal, DoLostRealTotal).
        /// </summary>
        internal NumberEdit edtRasureTotal;
        internal NumberEdit edtRealTotal;
        internal VBlock blkUserDefined;
        /// <summary>
        /// Sixteen user-defined editors: 01 to 10 are SelectorEdit, 11 to 13 DateEdit and 14 to 16
        /// NumberEdit; each is wired only to DoDataChange.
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
        /// Detail grid; it receives CellBeginEdit, Change, ContextMenu and SummaryChanged handlers
        /// at the end of InitializeAction.
        /// </summary>
        internal CMXWGrid MainGrid;
        #endregion

        /// <summary>
        /// Runs in three stages: fetch every control into its field, cast Action to
        /// BillCommissionSettleAction, then subscribe the action's handlers. The fetches must come
        /// first because the fields are null until assigned, and calling += on an event through a
        /// null field throws NullReferenceException. The direct cast throws InvalidCastException if
        /// Action is some other action type. Handlers are added with +=, so the method must run
        /// only once per form instance, or each handler would fire once per extra call.
        /// </summary>
        protected override void InitializeAction()
        {
            // Each lookup passes the control's layout name as a string and the expected control
            // type as the type argument; both must match the layout for the field to be set.
            this.btnNew = GetControl<CMToolButton>("btnNew");
            this.btnModify = GetControl<CMToolButton>("btnModify");
            this.btnCancel = GetControl<CMToolButton>("btnCancel");
            this.btnDelete = GetControl<CMToolButton>("btnDelete");
            this.btnSave = GetControl<CMToolButton>("btnSave");
            this.pmSaveBill = GetControl<PopupMenu>("pmSaveBill");
            this.meSaveBill = GetControl<MenuItem>("meSaveBill");
            this.meSaveToDraft = GetControl<MenuItem>("meSaveToDraft");
            this.btnAuditing = GetControl<CMToolButton>("btnAuditing");
            this.pmAuditBill = GetControl<PopupMenu>("pmAuditBill");
            this.meAuditBill = GetControl<MenuItem>("meAuditBill");
            this.meUnAuditBill = GetControl<MenuItem>("meUnAuditBill");
            this.meReAuditBill = GetControl<MenuItem>("meReAuditBill");
            this.btnLoadFromOther = GetControl<CMToolButton>("btnLoadFromOther");
            this.btnBuildBill = GetControl<CMToolMenuButton>("btnBuildBill");
            this.pmnBuildBill = GetControl<PopupMenu>("pmnBuildBill");
            this.pmiToBillSaleInvoice = GetControl<MenuItem>("pmiToBillSaleInvoice");
            this.btnOperation = GetControl<CMToolMenuButton>("btnOperation");
            this.pmOperation = GetControl<PopupMenu>("pmOperation");
            this.meAccount = GetControl<MenuItem>("meAccount");
            this.btnView = GetControl<CMToolMenuButton>("btnView");
            this.pmView = GetControl<PopupMenu>("pmView");
            this.meViewVoucher = GetControl<MenuItem>("meViewVoucher");
            this.meViewPrevBill = GetControl<MenuItem>("meViewPrevBill");
            this.meViewNextBill = GetControl<MenuItem>("meViewNextBill");
            this.btnIntfCommon = GetControl<CMToolMenuButton>("btnIntfCommon");
            this.pmIntfBillMenu = GetControl<PopupMenu>("pmIntfBillMenu");
            this.btnPrint = GetControl<CMToolPrintButton>("btnPrint");
            this.printAction = GetControl<CMReportAction>("printAction");
            this.btnClose = GetControl<CMToolButton>("btnClose");
            this.LbTitle = GetControl<CMTitleLable>("LbTitle");
            this.imgAudit = GetControl<Image>("imgAudit");
            this.imgBillMark = GetControl<Image>("imgBillMark");
            this.ckbShowPopTip = GetControl<CheckBox>("ckbShowPopTip");
            this.lbPrintCount = GetControl<Label>("lbPrintCount");
            this.edtBillDate = GetControl<DateEdit>("edtBillDate");
            this.edtBillNumber = GetControl<ButtonEdit>("edtBillNumber");
            this.lbAuditor = GetControl<Label>("lbAuditor");
            this.edtBType = GetControl<XWSelectorEdit>("edtBType");
            this.edtSettleBType = GetControl<XWSelectorEdit>("edtSettleBType");
            this.edtEType = GetControl<XWSelectorEdit>("edtEType");
            this.edtDType = GetControl<XWSelectorEdit>("edtDType");
            this.hbImgBtn1 = GetControl<HBlock>("hbImgBtn1");
            this.edtMType = GetControl<XWSelectorEdit>("edtMType");
            this.edtSummary = GetControl<XWSelectorEdit>("edtSummary");
            this.hbImgBtn2 = GetControl<HBlock>("hbImgBtn2");
            this.edtAccount = GetControl<XWSelectorEdit>("edtAccount");
            this.edtAccountTotal = GetControl<NumberEdit>("edtAccountTotal");
            this.dtpGatheringDate = GetControl<DateEdit>("dtpGatheringDate");
            this.lbArAp = GetControl<TextEdit>("lbArAp");
            this.hbImgBtn3 = GetControl<HBlock>("hbImgBtn3");
            this.edtOType = GetControl<XWSelectorEdit>("edtOType");
            this.edtRasureTotal = GetControl<NumberEdit>("edtRasureTotal");
            this.edtRealTotal = GetControl<NumberEdit>("edtRealTotal");
            this.blkUserDefined = GetControl<VBlock>("blkUserDefined");
            // The user-defined editors are fetched with three different type arguments to match
            // their SelectorEdit, DateEdit and NumberEdit fields.
            this.edtUserDefined01 = GetControl<SelectorEdit>("edtUserDefined01");
            this.edtUserDefined02 = GetControl<SelectorEdit>("edtUserDefined02");
            this.edtUserDefined03 = GetControl<SelectorEdit>("edtUserDefined03");
            this.edtUserDefined04 = GetControl<SelectorEdit>("edtUserDefined04");
            this.edtUserDefined05 = GetControl<SelectorEdit>("edtUserDefined05");
            this.edtUserDefined06 = GetControl<SelectorEdit>("edtUserDefined06");
            this.edtUserDefined07 = GetControl<SelectorEdit>("edtUserDefined07");
            this.edtUserDefined08 = GetControl<SelectorEdit>("edtUserDefined08");
            this.edtUserDefined09 = GetControl<SelectorEdit>("edtUserDefined09");
            this.edtUserDefined10 = GetControl<SelectorEdit>("edtUserDefined10");
            this.edtUserDefined11 = GetControl<DateEdit>("edtUserDefined11");
            this.edtUserDefined12 = GetControl<DateEdit>("edtUserDefined12");
            this.edtUserDefined13 = GetControl<DateEdit>("edtUserDefined13");
            this.edtUserDefined14 = GetControl<NumberEdit>("edtUserDefined14");
            this.edtUserDefined15 = GetControl<NumberEdit>("edtUserDefined15");
            this.edtUserDefined16 = GetControl<NumberEdit>("edtUserDefined16");
            // MainGrid is fetched last, just before the action cast and the event wiring that
            // depend on it.
            this.MainGrid = GetControl<CMXWGrid>("MainGrid");

            //获取模块Action
            BillCommissionSettleAction action = (BillCommissionSettleAction)Action;

            #region window form
            //登记window form事件
            this.Closing += new EventHandler<System.ComponentModel.CancelEventArgs>(action.DoFormCloseing);
            // Closing, wired just above, passes CancelEventArgs, so DoFormCloseing can set Cancel
            // to keep the form open. Loading and Loaded pass plain EventArgs.
            this.Loading += new EventHandler(action.DoFormLoading);
            this.Loaded += new EventHandler(action.DoFormLoaded);
            #endregion


            #region 注册TooBarbutton button事件
            // Toolbar and menu clicks use plain EventHandler delegates, so each action handler
            // receives only the sender and EventArgs.
            this.btnNew.Click += new EventHandler(action.DobtnNewClick); //注册新增事件
            this.btnModify.Click += new EventHandler(action.DobtnModifyClick); //注册修改事件
            this.btnCancel.Click += new EventHandler(action.DobtnCancelClick); //注册放弃事件
            this.btnDelete.Click += new EventHandler(action.DobtnDeleteClick); //注册删除事件
            this.btnSave.Click += new EventHandler(action.DobtnSaveClick); //注册保存事件
            // Same handler as btnSave, so the menu item and the button cannot drift apart in
            // behaviour.
            this.meSaveBill.Click += new EventHandler(action.DobtnSaveClick); //注册保存事件
            // Save-to-draft goes to a different handler from the two normal save paths above.
            this.meSaveToDraft.Click += new EventHandler(action.DobtnSaveAsClick); //注册另保存事件
            this.btnAuditing.Click += new EventHandler(action.DobtnAuditing); //注册审核事件
            // Same handler as btnAuditing; the button and the menu item audit the bill the same
            // way.
            this.meAuditBill.Click += new EventHandler(action.DobtnAuditing);//注册审核事件
            this.meUnAuditBill.Click += new EventHandler(action.DobtnUnAuditing); //注册弃审事件
            this.meReAuditBill.Click += new EventHandler(action.DobtnReAuditing); //注册复审事件
            this.btnLoadFromOther.Click += new EventHandler(action.DobtnLoadFromOtherClick);//注册加载事件
            // One handler, DopmiToBillSaleInvoiceClick, converts the bill into a sales bill.
            this.pmiToBillSaleInvoice.Click += new EventHandler(action.DopmiToBillSaleInvoiceClick);//转成销货单
            this.meAccount.Click += new EventHandler(action.DobtnAccountClick); //注册转账单事件
            this.meViewVoucher.Click += new EventHandler(action.DobtnViewVoucherClick); //注册财务凭证事件
            // Closing through the button goes to DobtnCloseClick. Whether it then raises the
            // Closing event handled by DoFormCloseing depends on that handler.
            this.btnClose.Click += new EventHandler(action.DobtnCloseClick); //注册关闭事件
            #endregion

            #region 注册控件修改事件
            ((EditBase)this.edtBillDate).Change += new EventHandler(action.DoDataChange);
            ((Control)this.edtBillDate).LostFocus += new EventHandler(action.DoBillDateLostFocus);

            ((EditBase)this.edtBillNumber).Change += new EventHandler(action.DoDataChange);
            ((ButtonEditBase)this.edtBillNumber).ButtonClick += new EventHandler(action.DoedtBillNumberClick);

            //编辑往来单位Change事件
            ((EditBase)this.edtBType).Change += new EventHandler(action.DoDataChange);
            //编辑往来单位Select事件
            this.edtBType.SelectorInit += new EventHandler<SelectorInitEventArgs>(action.DoBtypeSelectorInit);
            //编辑往来单位Select Select事件
            this.edtBType.SelectorSelected += new EventHandler<SelectorSelectedEventArgs>(action.DoBTypeSelected);

            //编辑结算户Change事件
            ((EditBase)this.edtSettleBType).Change += new EventHandler(action.DoDataChange);
            //编辑结算户Select事件
            this.edtSettleBType.SelectorInit += new EventHandler<SelectorInitEventArgs>(action.DoSettleBtypeSelectorInit);
            //编辑结算户Select Select事件
            this.edtSettleBType.SelectorSelected += new EventHandler<SelectorSelectedEventArgs>(action.DoSettleBTypeSelected);

            //编辑往来联系人Change事件
            ((EditBase)this.edtEType).Change += new EventHandler(action.DoDataChange);
            //编辑往来联系人Select Select事件
            this.edtEType.SelectorSelected += new EventHandler<SelectorSelectedEventArgs>(action.DoETypeSelected);

            //编辑结算单位Change事件
            ((EditBase)this.edtDType).Change += new EventHandler(action.DoDataChange);
            //编辑结算单位Select Select事件
            this.edtDType.SelectorSelected += new EventHandler<SelectorSelectedEventArgs>(action.DoDTypeSelected);

            //编辑部门Change事件
            ((EditBase)this.edtMType).Change += new EventHandler(action.DoDataChange);
            //编辑部门Select Select事件
            this.edtMType.SelectorSelected += new EventHandler<SelectorSelectedEventArgs>(action.DoMTypeSelected);

            //编辑摘要Keydown事件
            ((Control)this.edtSummary).KeyDown += new EventHandler<System.Windows.Input.KeyEventArgs>(action.DoSummaryKeyDown);
            ((EditBase)this.edtSummary).Change += new EventHandler(action.DoDataChange);

            //编辑账户Change事件
            ((EditBase)this.edtAccount).Change += new EventHandler(action.DoDataChange);
            //编辑账户Select Select事件
            this.edtAccount.SelectorSelected += new EventHandler<SelectorSelectedEventArgs>(action.DoAccountSelected);
            // Subscribed without a cast, so this binds to whatever LostFocus member XWSelectorEdit
            // exposes, while the other LostFocus subscriptions cast to Control first. From here
            // on, edtAccountTotal, edtRasureTotal and edtRealTotal each pair Change with a
            // LostFocus handler. Gathering date, OType and the user-defined editors only report
            // Change. Every Change event in the form, including the grid's own Change event, goes
            // to the single DoDataChange handler, so that handler sees all edits whichever control
            // raised them. The grid then gets CellBeginEdit, Change, ContextMenu and
            // SummaryChanged handlers.
            this.edtAccount.LostFocus += new EventHandler(action.DoAccountLostFocus);

            //登记结算款Change与LostFocus事件
            ((EditBase)this.edtAccountTotal).Change += new EventHandler(action.DoDataChange);

            ((Control)this.edtAccountTotal).LostFocus += new EventHandler(action.DoAccountTotalLostFocus);

            //进账日期
            ((EditBase)this.dtpGatheringDate).Change += new EventHandler(action.DoDataChange);

            //登记OType Change事件
            ((EditBase)this.edtOType).Change += new EventHandler(action.DoDataChange);

            //登记抹零金额Change与LostFocus事件
            ((EditBase)this.edtRasureTotal).Change += new EventHandler(action.DoDataChange);

            ((Control)this.edtRasureTotal).LostFocus += new EventHandler(action.DoLostRasureTotal);

            //登记实收金额Change与LostFocus事件
            ((EditBase)this.edtRealTotal).Change += new EventHandler(action.DoDataChange);

            ((Control)this.edtRealTotal).LostFocus += new EventHandler(action.DoLostRealTotal);

            ((EditBase)this.edtUserDefined01).Change += new EventHandler(action.DoDataChange);

            ((EditBase)this.edtUserDefined02).Change += new EventHandler(action.DoDataChange);

            ((EditBase)this.edtUserDefined03).Change += new EventHandler(action.DoDataChange);

            ((EditBase)this.edtUserDefined04).Change += new EventHandler(action.DoDataChange);

            ((EditBase)this.edtUserDefined05).Change += new EventHandler(action.DoDataChange);

            ((EditBase)this.edtUserDefined06).Change += new EventHandler(action.DoDataChange);

            ((EditBase)this.edtUserDefined07).Change += new EventHandler(action.DoDataChange);

            ((EditBase)this.edtUserDefined08).Change += new EventHandler(action.DoDataChange);

            ((EditBase)this.edtUserDefined09).Change += new EventHandler(action.DoDataChange);

            ((EditBase)this.edtUserDefined10).Change += new EventHandler(action.DoDataChange);

            ((EditBase)this.edtUserDefined11).Change += new EventHandler(action.DoDataChange);

            ((EditBase)this.edtUserDefined12).Change += new EventHandler(action.DoDataChange);

            ((EditBase)this.edtUserDefined13).Change += new EventHandler(action.DoDataChange);

            ((EditBase)this.edtUserDefined14).Change += new EventHandler(action.DoDataChange);

            ((EditBase)this.edtUserDefined15).Change += new EventHandler(action.DoDataChange);

            ((EditBase)this.edtUserDefined16).Change += new EventHandler(action.DoDataChange);
            #endregion

            #region "注册datagrid"事件

            //编辑行事件
            this.MainGrid.CellBeginEdit += new EventHandler<DataGridCellBeginEditEventArgs>(action.DoCellBeginEdit);

            //登记表体值改变事件
            ((DataGrid)this.MainGrid).Change += new EventHandler(action.DoDataChange);

            //右键菜单事件
            ((DataGrid)this.MainGrid).ContextMenu += new EventHandler<DataGridContextMenuEventArgs>(action.DoContextMenu);

            //登记表尾合计改变后触发的事件
            this.MainGrid.SummaryChanged += new EventHandler(action.DoSummaryChanged);
            #endregion
        }
    }
}
