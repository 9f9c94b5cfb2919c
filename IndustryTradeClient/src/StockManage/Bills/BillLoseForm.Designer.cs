namespace IndustryTradeClient.StockManage.Bills
{
using System;
using Galbenia.Windows.Controls;
using Galbenia.Windows.Controls.Extensions;
using Grasp.IndustryTrade.Controls.CMControls;

/// <summary>
/// 报损单据Action
/// </summary>
public class BillLoseForm : Form
{

    /// <summary>
    /// 新增
    /// </summary>
    internal Grasp.IndustryTrade.Controls.CMControls.CMToolButton btnNew;

    /// <summary>
    /// 修改
    /// </summary>
    internal Grasp.IndustryTrade.Controls.CMControls.CMToolButton btnModify;

    /// <summary>
    /// 放弃
    /// </summary>
    internal Grasp.IndustryTrade.Controls.CMControls.CMToolButton btnCancel;

    /// <summary>
    /// 删除
    /// </summary>
    internal Grasp.IndustryTrade.Controls.CMControls.CMToolButton btnDelete;

    /// <summary>
    /// 保存
    /// </summary>
    internal Grasp.IndustryTrade.Controls.CMControls.CMToolButton btnSave;

    internal Galbenia.Windows.Controls.PopupMenu pmSaveBill;

    /// <summary>
    /// btnsaveBill弹出菜单保存单据
    /// </summary>
    internal Galbenia.Windows.Controls.MenuItem meSaveBill;

    /// <summary>
    /// btnsavebillMenuItem1保存草稿
    /// </summary>
    internal Galbenia.Windows.Controls.MenuItem meSaveToDraft;

    /// <summary>
    /// 审核
    /// </summary>
    internal Grasp.IndustryTrade.Controls.CMControls.CMToolButton btnAuditing;

    internal Galbenia.Windows.Controls.PopupMenu pmAuditBill;

    /// <summary>
    /// btnAuditing弹出菜单审核单据
    /// </summary>
    internal Galbenia.Windows.Controls.MenuItem meAuditBill;

    /// <summary>
    /// btnAuditing弹出菜单取消审核
    /// </summary>
    internal Galbenia.Windows.Controls.MenuItem meUnAuditBill;

    /// <summary>
    /// btnAuditing弹出菜单反审核单据
    /// </summary>
    internal Galbenia.Windows.Controls.MenuItem meReAuditBill;

    /// <summary>
    /// 序列号
    /// </summary>
    internal Grasp.IndustryTrade.Controls.CMControls.CMToolButton btnSerialNo;

    /// <summary>
    /// 生成单据
    /// </summary>
    internal Grasp.IndustryTrade.Controls.CMControls.CMToolMenuButton btnBuildBill;

    /// <summary>
    /// 生成单据弹出菜单
    /// </summary>
    internal Galbenia.Windows.Controls.PopupMenu pmnBuildBill;

    /// <summary>
    /// btnBuildBill弹出菜单生成出库单
    /// </summary>
    internal Galbenia.Windows.Controls.MenuItem pmiToFactStockOutLib;

    /// <summary>
    /// 查看
    /// </summary>
    internal Grasp.IndustryTrade.Controls.CMControls.CMToolMenuButton btnView;

    internal Galbenia.Windows.Controls.PopupMenu pmView;

    /// <summary>
    /// 弹出菜单查看凭证
    /// </summary>
    internal Galbenia.Windows.Controls.MenuItem meViewVoucher;

    /// <summary>
    /// btnView弹出菜单查看上一单据
    /// </summary>
    internal Galbenia.Windows.Controls.MenuItem meViewPrevBill;

    /// <summary>
    /// 弹出菜单查看下一单据
    /// </summary>
    internal Galbenia.Windows.Controls.MenuItem meViewNextBill;

    /// <summary>
    /// 单据
    /// </summary>
    internal Grasp.IndustryTrade.Controls.CMControls.CMToolMenuButton btnIntfCommon;

    /// <summary>
    /// pmIntfBillMenu
    /// </summary>
    internal Galbenia.Windows.Controls.PopupMenu pmIntfBillMenu;

    /// <summary>
    /// 打印按钮
    /// </summary>
    internal Grasp.IndustryTrade.Controls.CMControls.CMToolPrintButton btnPrint;

    /// <summary>
    /// 打印Action
    /// </summary>
    internal Grasp.IndustryTrade.Controls.CMControls.CMReportAction printAction;

    /// <summary>
    /// 关闭按钮
    /// </summary>
    internal Grasp.IndustryTrade.Controls.CMControls.CMToolButton btnClose;

    /// <summary>
    /// LbTitle
    /// </summary>
    internal Grasp.IndustryTrade.Controls.CMControls.CMTitleLable LbTitle;

    /// <summary>
    /// 单据
    /// </summary>
    internal Galbenia.Windows.Controls.Image imgAudit;

    /// <summary>
    /// imgBillMark
    /// </summary>
    internal Galbenia.Windows.Controls.Image imgBillMark;

    /// <summary>
    /// 显示弹出提示
    /// </summary>
    internal Galbenia.Windows.Controls.CheckBox ckbShowPopTip;

    /// <summary>
    /// 打印次数
    /// </summary>
    internal Galbenia.Windows.Controls.Label lbPrintCount;

    /// <summary>
    /// 日期
    /// </summary>
    internal Galbenia.Windows.Controls.DateEdit edtBillDate;

    /// <summary>
    /// 单据编号
    /// </summary>
    internal Galbenia.Windows.Controls.ButtonEdit edtBillNumber;

    /// <summary>
    /// 审核人
    /// </summary>
    internal Galbenia.Windows.Controls.Label lbAuditor;

    /// <summary>
    /// 仓库名称
    /// </summary>
    internal Galbenia.Windows.Controls.XWSelectorEdit edtKType;

    /// <summary>
    /// 职员名称
    /// </summary>
    internal Galbenia.Windows.Controls.XWSelectorEdit edtEType;

    /// <summary>
    /// 部门名称
    /// </summary>
    internal Galbenia.Windows.Controls.XWSelectorEdit edtDType;

    /// <summary>
    /// 往来单位
    /// </summary>
    internal Galbenia.Windows.Controls.XWSelectorEdit edtMType;

    /// <summary>
    /// hbImgBtn1
    /// </summary>
    internal Galbenia.Windows.Controls.HBlock hbImgBtn1;

    /// <summary>
    /// 经办人
    /// </summary>
    internal Galbenia.Windows.Controls.XWSelectorEdit edtOType;

    /// <summary>
    /// 摘要名称
    /// </summary>
    internal Galbenia.Windows.Controls.XWSelectorEdit edtSummary;

    /// <summary>
    /// blkUserDefined
    /// </summary>
    internal Galbenia.Windows.Controls.VBlock blkUserDefined;

    /// <summary>
    /// 自定义项1
    /// </summary>
    internal Galbenia.Windows.Controls.SelectorEdit edtUserDefined01;

    /// <summary>
    /// 自定义项2
    /// </summary>
    internal Galbenia.Windows.Controls.SelectorEdit edtUserDefined02;

    /// <summary>
    /// 自定义项3
    /// </summary>
    internal Galbenia.Windows.Controls.SelectorEdit edtUserDefined03;

    /// <summary>
    /// 自定义项4
    /// </summary>
    internal Galbenia.Windows.Controls.SelectorEdit edtUserDefined04;

    /// <summary>
    /// 自定义项5
    /// </summary>
    internal Galbenia.Windows.Controls.SelectorEdit edtUserDefined05;

    /// <summary>
    /// 自定义项6
    /// </summary>
    internal Galbenia.Windows.Controls.SelectorEdit edtUserDefined06;

    /// <summary>
    /// 自定义项7
    /// </summary>
    internal Galbenia.Windows.Controls.SelectorEdit edtUserDefined07;

    /// <summary>
    /// 自定义项8
    /// </summary>
    internal Galbenia.Windows.Controls.SelectorEdit edtUserDefined08;

    /// <summary>
    /// 自定义项9
    /// </summary>
    internal Galbenia.Windows.Controls.SelectorEdit edtUserDefined09;

    /// <summary>
    /// 自定义项10
    /// </summary>
    internal Galbenia.Windows.Controls.SelectorEdit edtUserDefined10;

    /// <summary>
    /// 自定义项11
    /// </summary>
    internal Galbenia.Windows.Controls.DateEdit edtUserDefined11;

    /// <summary>
    /// 自定义项12
    /// </summary>
    internal Galbenia.Windows.Controls.DateEdit edtUserDefined12;

    /// <summary>
    /// 自定义项13
    /// </summary>
    internal Galbenia.Windows.Controls.DateEdit edtUserDefined13;

    /// <summary>
    /// 自定义项14
    /// </summary>
    internal Galbenia.Windows.Controls.NumberEdit edtUserDefined14;

    /// <summary>
    /// 自定义项15
    /// </summary>
    internal Galbenia.Windows.Controls.NumberEdit edtUserDefined15;

    /// <summary>
    /// 自定义项16
    /// </summary>
    internal Galbenia.Windows.Controls.NumberEdit edtUserDefined16;

    /// <summary>
    /// MainGrid
    /// </summary>
    internal Grasp.IndustryTrade.Controls.CMControls.CMXWGrid MainGrid;

    /// <summary>
    /// imgBtnSerialNo
    /// </summary>
    internal Grasp.IndustryTrade.Controls.CMControls.CMImageButton imgBtnSerialNo;

    /// <summary>
    /// imgBtnSerialNoAdd
    /// </summary>
    internal Grasp.IndustryTrade.Controls.CMControls.CMImageButton imgBtnSerialNoAdd;

    /// <summary>
    /// SerialGrid
    /// </summary>
    internal Grasp.IndustryTrade.Controls.CMControls.CMXWGrid SerialGrid;

    [global::System.Diagnostics.DebuggerNonUserCodeAttribute()]
    protected override void InitializeAction()
    {

	btnNew = this.GetControl<Grasp.IndustryTrade.Controls.CMControls.CMToolButton>("btnNew");

	btnModify = this.GetControl<Grasp.IndustryTrade.Controls.CMControls.CMToolButton>("btnModify");

	btnCancel = this.GetControl<Grasp.IndustryTrade.Controls.CMControls.CMToolButton>("btnCancel");

	btnDelete = this.GetControl<Grasp.IndustryTrade.Controls.CMControls.CMToolButton>("btnDelete");

	btnSave = this.GetControl<Grasp.IndustryTrade.Controls.CMControls.CMToolButton>("btnSave");

	pmSaveBill = this.GetControl<Galbenia.Windows.Controls.PopupMenu>("pmSaveBill");

	meSaveBill = this.GetControl<Galbenia.Windows.Controls.MenuItem>("meSaveBill");

	meSaveToDraft = this.GetControl<Galbenia.Windows.Controls.MenuItem>("meSaveToDraft");

	btnAuditing = this.GetControl<Grasp.IndustryTrade.Controls.CMControls.CMToolButton>("btnAuditing");

	pmAuditBill = this.GetControl<Galbenia.Windows.Controls.PopupMenu>("pmAuditBill");

	meAuditBill = this.GetControl<Galbenia.Windows.Controls.MenuItem>("meAuditBill");

	meUnAuditBill = this.GetControl<Galbenia.Windows.Controls.MenuItem>("meUnAuditBill");

	meReAuditBill = this.GetControl<Galbenia.Windows.Controls.MenuItem>("meReAuditBill");

	btnSerialNo = this.GetControl<Grasp.IndustryTrade.Controls.CMControls.CMToolButton>("btnSerialNo");

	btnBuildBill = this.GetControl<Grasp.IndustryTrade.Controls.CMControls.CMToolMenuButton>("btnBuildBill");

	pmnBuildBill = this.GetControl<Galbenia.Windows.Controls.PopupMenu>("pmnBuildBill");

	pmiToFactStockOutLib = this.GetControl<Galbenia.Windows.Controls.MenuItem>("pmiToFactStockOutLib");

	btnView = this.GetControl<Grasp.IndustryTrade.Controls.CMControls.CMToolMenuButton>("btnView");

	pmView = this.GetControl<Galbenia.Windows.Controls.PopupMenu>("pmView");

	meViewVoucher = this.GetControl<Galbenia.Windows.Controls.MenuItem>("meViewVoucher");

	meViewPrevBill = this.GetControl<Galbenia.Windows.Controls.MenuItem>("meViewPrevBill");

	meViewNextBill = this.GetControl<Galbenia.Windows.Controls.MenuItem>("meViewNextBill");

	btnIntfCommon = this.GetControl<Grasp.IndustryTrade.Controls.CMControls.CMToolMenuButton>("btnIntfCommon");

	pmIntfBillMenu = this.GetControl<Galbenia.Windows.Controls.PopupMenu>("pmIntfBillMenu");

	btnPrint = this.GetControl<Grasp.IndustryTrade.Controls.CMControls.CMToolPrintButton>("btnPrint");

	printAction = this.GetControl<Grasp.IndustryTrade.Controls.CMControls.CMReportAction>("printAction");

	btnClose = this.GetControl<Grasp.IndustryTrade.Controls.CMControls.CMToolButton>("btnClose");

	LbTitle = this.GetControl<Grasp.IndustryTrade.Controls.CMControls.CMTitleLable>("LbTitle");

	imgAudit = this.GetControl<Galbenia.Windows.Controls.Image>("imgAudit");

	imgBillMark = this.GetControl<Galbenia.Windows.Controls.Image>("imgBillMark");

	ckbShowPopTip = this.GetControl<Galbenia.Windows.Controls.CheckBox>("ckbShowPopTip");

	lbPrintCount = this.GetControl<Galbenia.Windows.Controls.Label>("lbPrintCount");

	edtBillDate = this.GetControl<Galbenia.Windows.Controls.DateEdit>("edtBillDate");

	edtBillNumber = this.GetControl<Galbenia.Windows.Controls.ButtonEdit>("edtBillNumber");

	lbAuditor = this.GetControl<Galbenia.Windows.Controls.Label>("lbAuditor");

	edtKType = this.GetControl<Galbenia.Windows.Controls.XWSelectorEdit>("edtKType");

	edtEType = this.GetControl<Galbenia.Windows.Controls.XWSelectorEdit>("edtEType");

	edtDType = this.GetControl<Galbenia.Windows.Controls.XWSelectorEdit>("edtDType");

	edtMType = this.GetControl<Galbenia.Windows.Controls.XWSelectorEdit>("edtMType");

	hbImgBtn1 = this.GetControl<Galbenia.Windows.Controls.HBlock>("hbImgBtn1");

	edtOType = this.GetControl<Galbenia.Windows.Controls.XWSelectorEdit>("edtOType");

	edtSummary = this.GetControl<Galbenia.Windows.Controls.XWSelectorEdit>("edtSummary");

	blkUserDefined = this.GetControl<Galbenia.Windows.Controls.VBlock>("blkUserDefined");

	edtUserDefined01 = this.GetControl<Galbenia.Windows.Controls.SelectorEdit>("edtUserDefined01");

	edtUserDefined02 = this.GetControl<Galbenia.Windows.Controls.SelectorEdit>("edtUserDefined02");

	edtUserDefined03 = this.GetControl<Galbenia.Windows.Controls.SelectorEdit>("edtUserDefined03");

	edtUserDefined04 = this.GetControl<Galbenia.Windows.Controls.SelectorEdit>("edtUserDefined04");

	edtUserDefined05 = this.GetControl<Galbenia.Windows.Controls.SelectorEdit>("edtUserDefined05");

	edtUserDefined06 = this.GetControl<Galbenia.Windows.Controls.SelectorEdit>("edtUserDefined06");

	edtUserDefined07 = this.GetControl<Galbenia.Windows.Controls.SelectorEdit>("edtUserDefined07");

	edtUserDefined08 = this.GetControl<Galbenia.Windows.Controls.SelectorEdit>("edtUserDefined08");

	edtUserDefined09 = this.GetControl<Galbenia.Windows.Controls.SelectorEdit>("edtUserDefined09");

	edtUserDefined10 = this.GetControl<Galbenia.Windows.Controls.SelectorEdit>("edtUserDefined10");

	edtUserDefined11 = this.GetControl<Galbenia.Windows.Controls.DateEdit>("edtUserDefined11");

	edtUserDefined12 = this.GetControl<Galbenia.Windows.Controls.DateEdit>("edtUserDefined12");

	edtUserDefined13 = this.GetControl<Galbenia.Windows.Controls.DateEdit>("edtUserDefined13");

	edtUserDefined14 = this.GetControl<Galbenia.Windows.Controls.NumberEdit>("edtUserDefined14");

	edtUserDefined15 = this.GetControl<Galbenia.Windows.Controls.NumberEdit>("edtUserDefined15");

	edtUserDefined16 = this.GetControl<Galbenia.Windows.Controls.NumberEdit>("edtUserDefined16");

	MainGrid = this.GetControl<Grasp.IndustryTrade.Controls.CMControls.CMXWGrid>("MainGrid");

	imgBtnSerialNo = this.GetControl<Grasp.IndustryTrade.Controls.CMControls.CMImageButton>("imgBtnSerialNo");

	imgBtnSerialNoAdd = this.GetControl<Grasp.IndustryTrade.Controls.CMControls.CMImageButton>("imgBtnSerialNoAdd");

	SerialGrid = this.GetControl<Grasp.IndustryTrade.Controls.CMControls.CMXWGrid>("SerialGrid");
	BillLoseAction BillLoseAction = ((BillLoseAction)(this.Action));
	// Window Closing 事件关联 Action 中相关方法
	this.Closing += new System.EventHandler<System.ComponentModel.CancelEventArgs>(BillLoseAction.DoFormCloseing);
	// Window Loading 事件关联 Action 中相关方法
	this.Loading += new System.EventHandler(BillLoseAction.DoFormLoading);
	// Window Loaded 事件关联 Action 中相关方法
	this.Loaded += new System.EventHandler(BillLoseAction.DoFormLoaded);
	// btnNew点击事件关联Action类中DobtnNewClick方法
	((Galbenia.Windows.Controls.Primitives.ButtonBase)(this.btnNew)).Click += new System.EventHandler(BillLoseAction.DobtnNewClick);
	// btnModify点击事件关联Action类中DobtnModifyClick方法
	((Galbenia.Windows.Controls.Primitives.ButtonBase)(this.btnModify)).Click += new System.EventHandler(BillLoseAction.DobtnModifyClick);
	// btnCancel点击事件关联Action类中DobtnCancelClick方法
	((Galbenia.Windows.Controls.Primitives.ButtonBase)(this.btnCancel)).Click += new System.EventHandler(BillLoseAction.DobtnCancelClick);
	// btnDelete点击事件关联Action类中DobtnDeleteClick方法
	((Galbenia.Windows.Controls.Primitives.ButtonBase)(this.btnDelete)).Click += new System.EventHandler(BillLoseAction.DobtnDeleteClick);
	// btnSave点击事件关联Action类中DobtnSaveClick方法
	((Galbenia.Windows.Controls.Primitives.ButtonBase)(this.btnSave)).Click += new System.EventHandler(BillLoseAction.DobtnSaveClick);
	// btnsaveBill弹出菜单保存单据点击事件关联Action类中DobtnSaveClick方法
	this.meSaveBill.Click += new System.EventHandler(BillLoseAction.DobtnSaveClick);
	// btnsavebillMenuItem1保存草稿点击事件关联Action类中DobtnSaveAsClick方法
	this.meSaveToDraft.Click += new System.EventHandler(BillLoseAction.DobtnSaveAsClick);
	// btnAuditing点击事件关联Action类中DobtnAuditing方法
	((Galbenia.Windows.Controls.Primitives.ButtonBase)(this.btnAuditing)).Click += new System.EventHandler(BillLoseAction.DobtnAuditing);
	// btnAuditing弹出菜单审核单据点击事件关联Action类中DobtnAuditing方法
	this.meAuditBill.Click += new System.EventHandler(BillLoseAction.DobtnAuditing);
	// btnAuditing弹出菜单取消审核点击事件关联Action类中DobtnUnAuditing方法
	this.meUnAuditBill.Click += new System.EventHandler(BillLoseAction.DobtnUnAuditing);
	// btnAuditing弹出菜单反审核单据点击事件关联Action类中DobtnReAuditing方法
	this.meReAuditBill.Click += new System.EventHandler(BillLoseAction.DobtnReAuditing);
	// btnSerialNo点击事件关联Action类中DobtnSerialNoClick方法
	((Galbenia.Windows.Controls.Primitives.ButtonBase)(this.btnSerialNo)).Click += new System.EventHandler(BillLoseAction.DobtnSerialNoClick);
	// btnBuildBill弹出菜单生成出库单点击事件关联Action类中DopmiToFactStockOutLibClick方法
	this.pmiToFactStockOutLib.Click += new System.EventHandler(BillLoseAction.DopmiToFactStockOutLibClick);
	// btnView弹出菜单查看凭证点击事件关联Action类中DobtnViewVoucherClick方法
	this.meViewVoucher.Click += new System.EventHandler(BillLoseAction.DobtnViewVoucherClick);
	// btnClose点击事件关联Action类中DobtnCloseClick方法
	((Galbenia.Windows.Controls.Primitives.ButtonBase)(this.btnClose)).Click += new System.EventHandler(BillLoseAction.DobtnCloseClick);
	// edtBillDate Change 事件关联 Action 类中 DoDataChange 方法
	((Galbenia.Windows.Controls.EditBase)(this.edtBillDate)).Change += new System.EventHandler(BillLoseAction.DoDataChange);
	// edtBillDate 失去焦点事件关联Action类中DoBillDateLostFocus方法
	((Galbenia.Windows.Controls.Control)(this.edtBillDate)).LostFocus += new System.EventHandler(BillLoseAction.DoBillDateLostFocus);
	// edtBillNumber Change 事件关联 Action 类中 DoDataChange 方法
	((Galbenia.Windows.Controls.EditBase)(this.edtBillNumber)).Change += new System.EventHandler(BillLoseAction.DoDataChange);
	// edtBillNumber Click 事件关联 Action 中相关方法
	((Galbenia.Windows.Controls.Primitives.ButtonEditBase)(this.edtBillNumber)).ButtonClick += new System.EventHandler(BillLoseAction.DoedtBillNumberClick);
	// edtKType Change 事件关联 Action 类中 DoDataChange 方法
	((Galbenia.Windows.Controls.EditBase)(this.edtKType)).Change += new System.EventHandler(BillLoseAction.DoDataChange);
	// edtKType SelectorSelected 事件关联 Action 中相关方法
	((Galbenia.Windows.Controls.SelectorEdit)(this.edtKType)).SelectorSelected += new System.EventHandler<Galbenia.Windows.Controls.SelectorSelectedEventArgs>(BillLoseAction.DoKTypeSelected);
	// edtEType Change 事件关联 Action 类中 DoDataChange 方法
	((Galbenia.Windows.Controls.EditBase)(this.edtEType)).Change += new System.EventHandler(BillLoseAction.DoDataChange);
	// edtEType SelectorSelected 事件关联 Action 中相关方法
	((Galbenia.Windows.Controls.SelectorEdit)(this.edtEType)).SelectorSelected += new System.EventHandler<Galbenia.Windows.Controls.SelectorSelectedEventArgs>(BillLoseAction.DoETypeSelected);
	// edtDType Change 事件关联 Action 类中 DoDataChange 方法
	((Galbenia.Windows.Controls.EditBase)(this.edtDType)).Change += new System.EventHandler(BillLoseAction.DoDataChange);
	// edtDType SelectorSelected 事件关联 Action 中相关方法
	((Galbenia.Windows.Controls.SelectorEdit)(this.edtDType)).SelectorSelected += new System.EventHandler<Galbenia.Windows.Controls.SelectorSelectedEventArgs>(BillLoseAction.DoDTypeSelected);
	// edtMType Change 事件关联 Action 类中 DoDataChange 方法
	((Galbenia.Windows.Controls.EditBase)(this.edtMType)).Change += new System.EventHandler(BillLoseAction.DoDataChange);
	// edtMType SelectorSelected 事件关联 Action 中相关方法
	((Galbenia.Windows.Controls.SelectorEdit)(this.edtMType)).SelectorSelected += new System.EventHandler<Galbenia.Windows.Controls.SelectorSelectedEventArgs>(BillLoseAction.DoMTypeSelected);
	// edtOType Change 事件关联 Action 类中 DoDataChange 方法
	((Galbenia.Windows.Controls.EditBase)(this.edtOType)).Change += new System.EventHandler(BillLoseAction.DoDataChange);
	// edtSummary KeyDown 事件关联 Action 类中 DoSummaryKeyDown 方法
	((Galbenia.Windows.Controls.Control)(this.edtSummary)).KeyDown += new System.EventHandler<System.Windows.Input.KeyEventArgs>(BillLoseAction.DoSummaryKeyDown);
	// edtSummary Change 事件关联 Action 类中 DoDataChange 方法
	((Galbenia.Windows.Controls.EditBase)(this.edtSummary)).Change += new System.EventHandler(BillLoseAction.DoDataChange);
	// edtUserDefined01 Change 事件关联 Action 类中 DoDataChange 方法
	((Galbenia.Windows.Controls.EditBase)(this.edtUserDefined01)).Change += new System.EventHandler(BillLoseAction.DoDataChange);
	// edtUserDefined02 Change 事件关联 Action 类中 DoDataChange 方法
	((Galbenia.Windows.Controls.EditBase)(this.edtUserDefined02)).Change += new System.EventHandler(BillLoseAction.DoDataChange);
	// edtUserDefined03 Change 事件关联 Action 类中 DoDataChange 方法
	((Galbenia.Windows.Controls.EditBase)(this.edtUserDefined03)).Change += new System.EventHandler(BillLoseAction.DoDataChange);
	// edtUserDefined04 Change 事件关联 Action 类中 DoDataChange 方法
	((Galbenia.Windows.Controls.EditBase)(this.edtUserDefined04)).Change += new System.EventHandler(BillLoseAction.DoDataChange);
	// edtUserDefined05 Change 事件关联 Action 类中 DoDataChange 方法
	((Galbenia.Windows.Controls.EditBase)(this.edtUserDefined05)).Change += new System.EventHandler(BillLoseAction.DoDataChange);
	// edtUserDefined06 Change 事件关联 Action 类中 DoDataChange 方法
	((Galbenia.Windows.Controls.EditBase)(this.edtUserDefined06)).Change += new System.EventHandler(BillLoseAction.DoDataChange);
	// edtUserDefined07 Change 事件关联 Action 类中 DoDataChange 方法
	((Galbenia.Windows.Controls.EditBase)(this.edtUserDefined07)).Change += new System.EventHandler(BillLoseAction.DoDataChange);
	// edtUserDefined08 Change 事件关联 Action 类中 DoDataChange 方法
	((Galbenia.Windows.Controls.EditBase)(this.edtUserDefined08)).Change += new System.EventHandler(BillLoseAction.DoDataChange);
	// edtUserDefined09 Change 事件关联 Action 类中 DoDataChange 方法
	((Galbenia.Windows.Controls.EditBase)(this.edtUserDefined09)).Change += new System.EventHandler(BillLoseAction.DoDataChange);
	// edtUserDefined10 Change 事件关联 Action 类中 DoDataChange 方法
	((Galbenia.Windows.Controls.EditBase)(this.edtUserDefined10)).Change += new System.EventHandler(BillLoseAction.DoDataChange);
	// edtUserDefined11 Change 事件关联 Action 类中 DoDataChange 方法
	((Galbenia.Windows.Controls.EditBase)(this.edtUserDefined11)).Change += new System.EventHandler(BillLoseAction.DoDataChange);
	// edtUserDefined12 Change 事件关联 Action 类中 DoDataChange 方法
	((Galbenia.Windows.Controls.EditBase)(this.edtUserDefined12)).Change += new System.EventHandler(BillLoseAction.DoDataChange);
	// edtUserDefined13 Change 事件关联 Action 类中 DoDataChange 方法
	((Galbenia.Windows.Controls.EditBase)(this.edtUserDefined13)).Change += new System.EventHandler(BillLoseAction.DoDataChange);
	// edtUserDefined14 Change 事件关联 Action 类中 DoDataChange 方法
	((Galbenia.Windows.Controls.EditBase)(this.edtUserDefined14)).Change += new System.EventHandler(BillLoseAction.DoDataChange);
	// edtUserDefined15 Change 事件关联 Action 类中 DoDataChange 方法
	((Galbenia.Windows.Controls.EditBase)(this.edtUserDefined15)).Change += new System.EventHandler(BillLoseAction.DoDataChange);
	// edtUserDefined16 Change 事件关联 Action 类中 DoDataChange 方法
	((Galbenia.Windows.Controls.EditBase)(this.edtUserDefined16)).Change += new System.EventHandler(BillLoseAction.DoDataChange);
	// MainGrid CellBeginEdit 事件关联 Action 类中 DoCellBeginEdit 方法
	((Galbenia.Windows.Controls.DataGrid)(this.MainGrid)).CellBeginEdit += new System.EventHandler<Galbenia.Windows.Controls.DataGridCellBeginEditEventArgs>(BillLoseAction.DoCellBeginEdit);
	// MainGrid Change 事件关联 Action 类中 DoDataChange 方法
	((Galbenia.Windows.Controls.DataGrid)(this.MainGrid)).Change += new System.EventHandler(BillLoseAction.DoDataChange);
	// Grid ContextMenu 事件关联 Action 中相关方法
	((Galbenia.Windows.Controls.DataGrid)(this.MainGrid)).ContextMenu += new System.EventHandler<Galbenia.Windows.Controls.DataGridContextMenuEventArgs>(BillLoseAction.DoContextMenu);
    }
}
}
