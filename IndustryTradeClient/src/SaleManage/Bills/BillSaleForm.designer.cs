using System;
using System.Windows;
using Galbenia.Windows.Controls;

namespace IndustryTradeClient.SaleManage.Bills
{
	public class BillSaleForm : global::Galbenia.Windows.Controls.Form
	{
		internal global::Grasp.IndustryTrade.Controls.CMControls.CMToolButton btnNew;
		internal global::Grasp.IndustryTrade.Controls.CMControls.CMToolButton btnModify;
		internal global::Grasp.IndustryTrade.Controls.CMControls.CMToolButton btnCancel;
		internal global::Grasp.IndustryTrade.Controls.CMControls.CMToolButton btnDelete;
		internal global::Grasp.IndustryTrade.Controls.CMControls.CMToolButton btnSave;
		internal global::Galbenia.Windows.Controls.PopupMenu pmSaveBill;
		internal global::Galbenia.Windows.Controls.MenuItem meSaveBill;
		internal global::Galbenia.Windows.Controls.MenuItem meSaveToDraft;
		internal global::Grasp.IndustryTrade.Controls.CMControls.CMToolButton btnAuditing;
		internal global::Galbenia.Windows.Controls.PopupMenu pmAuditBill;
		internal global::Galbenia.Windows.Controls.MenuItem meAuditBill;
		internal global::Galbenia.Windows.Controls.MenuItem meUnAuditBill;
		internal global::Galbenia.Windows.Controls.MenuItem meReAuditBill;
		internal global::Grasp.IndustryTrade.Controls.CMControls.CMToolButton btnLoadFromOther;
		internal global::Grasp.IndustryTrade.Controls.CMControls.CMToolButton btnSerialNo;
		internal global::Grasp.IndustryTrade.Controls.CMControls.CMToolMenuButton btnBuildBill;
		internal global::Galbenia.Windows.Controls.PopupMenu pmnBuildBill;
		internal global::Galbenia.Windows.Controls.MenuItem pmiToBillSaleBack;
		internal global::Galbenia.Windows.Controls.MenuItem pmiToBillInvoice;
		internal global::Galbenia.Windows.Controls.MenuItem pmiBillGathering;
		internal global::Galbenia.Windows.Controls.MenuItem pmiToFactStockInLib;
		internal global::Galbenia.Windows.Controls.MenuItem pmiToFactStockOutLib;
		internal global::Grasp.IndustryTrade.Controls.CMControls.CMToolMenuButton btnCopyBill;
		internal global::Galbenia.Windows.Controls.PopupMenu pmCopyBill;
		internal global::Grasp.IndustryTrade.Controls.CMControls.CMToolMenuButton btnOperation;
		internal global::Galbenia.Windows.Controls.PopupMenu pmOperation;
		internal global::Galbenia.Windows.Controls.MenuItem meAccount;
		internal global::Galbenia.Windows.Controls.MenuItem meLoadTemplate;
		internal global::Grasp.IndustryTrade.Controls.CMControls.CMToolMenuButton btnView;
		internal global::Galbenia.Windows.Controls.PopupMenu pmView;
		internal global::Galbenia.Windows.Controls.MenuItem meRPProcess;
		internal global::Galbenia.Windows.Controls.MenuItem meViewVoucher;
		internal global::Galbenia.Windows.Controls.MenuItem meViewPrevBill;
		internal global::Galbenia.Windows.Controls.MenuItem meViewNextBill;
		internal global::Grasp.IndustryTrade.Controls.CMControls.CMToolMenuButton btnIntfCommon;
		internal global::Galbenia.Windows.Controls.PopupMenu pmIntfBillMenu;
		internal global::Grasp.IndustryTrade.Controls.CMControls.CMToolPrintButton btnPrint;
		internal global::Grasp.IndustryTrade.Controls.CMControls.CMReportAction printAction;
		internal global::Grasp.IndustryTrade.Controls.CMControls.CMToolButton btnClose;
		internal global::Grasp.IndustryTrade.Controls.CMControls.CMTitleLable LbTitle;
		internal global::Galbenia.Windows.Controls.Image imgAudit;
		internal global::Galbenia.Windows.Controls.Image imgBillMark;
		internal global::Galbenia.Windows.Controls.CheckBox ckbShowPopTip;
		internal global::Galbenia.Windows.Controls.Label lbPrintCount;
		internal global::Galbenia.Windows.Controls.DateEdit edtBillDate;
		internal global::Galbenia.Windows.Controls.ButtonEdit edtBillNumber;
		internal global::Galbenia.Windows.Controls.Label lbAuditor;
		internal global::Galbenia.Windows.Controls.XWSelectorEdit edtBType;
		internal global::Galbenia.Windows.Controls.XWSelectorEdit edtSettleBType;
		internal global::Galbenia.Windows.Controls.XWSelectorEdit edtEType;
		internal global::Galbenia.Windows.Controls.XWSelectorEdit edtDType;
		internal global::Galbenia.Windows.Controls.HBlock hbImgBtn1;
		internal global::Galbenia.Windows.Controls.XWSelectorEdit edtKType;
		internal global::Galbenia.Windows.Controls.XWSelectorEdit edtMType;
		internal global::Galbenia.Windows.Controls.XWSelectorEdit edtSummary;
		internal global::Galbenia.Windows.Controls.HBlock hbImgBtn2;
		internal global::Galbenia.Windows.Controls.XWSelectorEdit edtAccount;
		internal global::Galbenia.Windows.Controls.NumberEdit edtAccountTotal;
		internal global::Galbenia.Windows.Controls.DateEdit dtpGatheringDate;
		internal global::Galbenia.Windows.Controls.TextEdit lbArAp;
		internal global::Galbenia.Windows.Controls.HBlock hbImgBtn3;
		internal global::Galbenia.Windows.Controls.XWSelectorEdit edtOType;
		internal global::Galbenia.Windows.Controls.NumberEdit edtRasureTotal;
		internal global::Galbenia.Windows.Controls.NumberEdit edtRealTotal;
		internal global::Galbenia.Windows.Controls.VBlock blkUserDefined;
		internal global::Galbenia.Windows.Controls.SelectorEdit edtUserDefined01;
		internal global::Galbenia.Windows.Controls.SelectorEdit edtUserDefined02;
		internal global::Galbenia.Windows.Controls.SelectorEdit edtUserDefined03;
		internal global::Galbenia.Windows.Controls.SelectorEdit edtUserDefined04;
		internal global::Galbenia.Windows.Controls.SelectorEdit edtUserDefined05;
		internal global::Galbenia.Windows.Controls.SelectorEdit edtUserDefined06;
		internal global::Galbenia.Windows.Controls.SelectorEdit edtUserDefined07;
		internal global::Galbenia.Windows.Controls.SelectorEdit edtUserDefined08;
		internal global::Galbenia.Windows.Controls.SelectorEdit edtUserDefined09;
		internal global::Galbenia.Windows.Controls.SelectorEdit edtUserDefined10;
		internal global::Galbenia.Windows.Controls.DateEdit edtUserDefined11;
		internal global::Galbenia.Windows.Controls.DateEdit edtUserDefined12;
		internal global::Galbenia.Windows.Controls.DateEdit edtUserDefined13;
		internal global::Galbenia.Windows.Controls.NumberEdit edtUserDefined14;
		internal global::Galbenia.Windows.Controls.NumberEdit edtUserDefined15;
		internal global::Galbenia.Windows.Controls.NumberEdit edtUserDefined16;
		internal global::Grasp.IndustryTrade.Controls.CMControls.CMXWGrid MainGrid;
		internal global::Grasp.IndustryTrade.Controls.CMControls.CMImageButton imgBtnSerialNo;
		internal global::Grasp.IndustryTrade.Controls.CMControls.CMImageButton imgBtnSerialNoAdd;
		internal global::Grasp.IndustryTrade.Controls.CMControls.CMXWGrid SerialGrid;

		[global::System.Diagnostics.DebuggerNonUserCode()]
		protected override void InitializeAction()
		{
    // 实例化控件
    
    
    this.btnNew = base.GetControl<global::Grasp.IndustryTrade.Controls.CMControls.CMToolButton>("btnNew");
    
    
    this.btnModify = base.GetControl<global::Grasp.IndustryTrade.Controls.CMControls.CMToolButton>("btnModify");
    
    
    this.btnCancel = base.GetControl<global::Grasp.IndustryTrade.Controls.CMControls.CMToolButton>("btnCancel");
    
    
    this.btnDelete = base.GetControl<global::Grasp.IndustryTrade.Controls.CMControls.CMToolButton>("btnDelete");
    
    
    this.btnSave = base.GetControl<global::Grasp.IndustryTrade.Controls.CMControls.CMToolButton>("btnSave");
    
    
    this.pmSaveBill = base.GetControl<global::Galbenia.Windows.Controls.PopupMenu>("pmSaveBill");
    
    
    this.meSaveBill = base.GetControl<global::Galbenia.Windows.Controls.MenuItem>("meSaveBill");
    
    
    this.meSaveToDraft = base.GetControl<global::Galbenia.Windows.Controls.MenuItem>("meSaveToDraft");
    
    
    this.btnAuditing = base.GetControl<global::Grasp.IndustryTrade.Controls.CMControls.CMToolButton>("btnAuditing");
    
    
    this.pmAuditBill = base.GetControl<global::Galbenia.Windows.Controls.PopupMenu>("pmAuditBill");
    
    
    this.meAuditBill = base.GetControl<global::Galbenia.Windows.Controls.MenuItem>("meAuditBill");
    
    
    this.meUnAuditBill = base.GetControl<global::Galbenia.Windows.Controls.MenuItem>("meUnAuditBill");
    
    
    this.meReAuditBill = base.GetControl<global::Galbenia.Windows.Controls.MenuItem>("meReAuditBill");
    
    
    this.btnLoadFromOther = base.GetControl<global::Grasp.IndustryTrade.Controls.CMControls.CMToolButton>("btnLoadFromOther");
    
    
    this.btnSerialNo = base.GetControl<global::Grasp.IndustryTrade.Controls.CMControls.CMToolButton>("btnSerialNo");
    
    
    this.btnBuildBill = base.GetControl<global::Grasp.IndustryTrade.Controls.CMControls.CMToolMenuButton>("btnBuildBill");
    
    
    this.pmnBuildBill = base.GetControl<global::Galbenia.Windows.Controls.PopupMenu>("pmnBuildBill");
    
    
    this.pmiToBillSaleBack = base.GetControl<global::Galbenia.Windows.Controls.MenuItem>("pmiToBillSaleBack");
    
    
    this.pmiToBillInvoice = base.GetControl<global::Galbenia.Windows.Controls.MenuItem>("pmiToBillInvoice");
    
    
    this.pmiBillGathering = base.GetControl<global::Galbenia.Windows.Controls.MenuItem>("pmiBillGathering");
    
    
    this.pmiToFactStockInLib = base.GetControl<global::Galbenia.Windows.Controls.MenuItem>("pmiToFactStockInLib");
    
    
    this.pmiToFactStockOutLib = base.GetControl<global::Galbenia.Windows.Controls.MenuItem>("pmiToFactStockOutLib");
    
    
    this.btnCopyBill = base.GetControl<global::Grasp.IndustryTrade.Controls.CMControls.CMToolMenuButton>("btnCopyBill");
    
    
    this.pmCopyBill = base.GetControl<global::Galbenia.Windows.Controls.PopupMenu>("pmCopyBill");
    
    
    this.btnOperation = base.GetControl<global::Grasp.IndustryTrade.Controls.CMControls.CMToolMenuButton>("btnOperation");
    
    
    this.pmOperation = base.GetControl<global::Galbenia.Windows.Controls.PopupMenu>("pmOperation");
    
    
    this.meAccount = base.GetControl<global::Galbenia.Windows.Controls.MenuItem>("meAccount");
    
    
    this.meLoadTemplate = base.GetControl<global::Galbenia.Windows.Controls.MenuItem>("meLoadTemplate");
    
    
    this.btnView = base.GetControl<global::Grasp.IndustryTrade.Controls.CMControls.CMToolMenuButton>("btnView");
    
    
    this.pmView = base.GetControl<global::Galbenia.Windows.Controls.PopupMenu>("pmView");
    
    
    this.meRPProcess = base.GetControl<global::Galbenia.Windows.Controls.MenuItem>("meRPProcess");
    
    
    this.meViewVoucher = base.GetControl<global::Galbenia.Windows.Controls.MenuItem>("meViewVoucher");
    
    
    this.meViewPrevBill = base.GetControl<global::Galbenia.Windows.Controls.MenuItem>("meViewPrevBill");
    
    
    this.meViewNextBill = base.GetControl<global::Galbenia.Windows.Controls.MenuItem>("meViewNextBill");
    
    
    this.btnIntfCommon = base.GetControl<global::Grasp.IndustryTrade.Controls.CMControls.CMToolMenuButton>("btnIntfCommon");
    
    
    this.pmIntfBillMenu = base.GetControl<global::Galbenia.Windows.Controls.PopupMenu>("pmIntfBillMenu");
    
    
    this.btnPrint = base.GetControl<global::Grasp.IndustryTrade.Controls.CMControls.CMToolPrintButton>("btnPrint");
    
    
    this.printAction = base.GetControl<global::Grasp.IndustryTrade.Controls.CMControls.CMReportAction>("printAction");
    
    
    this.btnClose = base.GetControl<global::Grasp.IndustryTrade.Controls.CMControls.CMToolButton>("btnClose");
    
    
    this.LbTitle = base.GetControl<global::Grasp.IndustryTrade.Controls.CMControls.CMTitleLable>("LbTitle");
    
    
    this.imgAudit = base.GetControl<global::Galbenia.Windows.Controls.Image>("imgAudit");
    
    
    this.imgBillMark = base.GetControl<global::Galbenia.Windows.Controls.Image>("imgBillMark");
    
    
    this.ckbShowPopTip = base.GetControl<global::Galbenia.Windows.Controls.CheckBox>("ckbShowPopTip");
    
    
    this.lbPrintCount = base.GetControl<global::Galbenia.Windows.Controls.Label>("lbPrintCount");
    
    
    this.edtBillDate = base.GetControl<global::Galbenia.Windows.Controls.DateEdit>("edtBillDate");
    
    
    this.edtBillNumber = base.GetControl<global::Galbenia.Windows.Controls.ButtonEdit>("edtBillNumber");
    
    
    this.lbAuditor = base.GetControl<global::Galbenia.Windows.Controls.Label>("lbAuditor");
    
    
    this.edtBType = base.GetControl<global::Galbenia.Windows.Controls.XWSelectorEdit>("edtBType");
    
    
    this.edtSettleBType = base.GetControl<global::Galbenia.Windows.Controls.XWSelectorEdit>("edtSettleBType");
    
    
    this.edtEType = base.GetControl<global::Galbenia.Windows.Controls.XWSelectorEdit>("edtEType");
    
    
    this.edtDType = base.GetControl<global::Galbenia.Windows.Controls.XWSelectorEdit>("edtDType");
    
    
    this.hbImgBtn1 = base.GetControl<global::Galbenia.Windows.Controls.HBlock>("hbImgBtn1");
    
    
    this.edtKType = base.GetControl<global::Galbenia.Windows.Controls.XWSelectorEdit>("edtKType");
    
    
    this.edtMType = base.GetControl<global::Galbenia.Windows.Controls.XWSelectorEdit>("edtMType");
    
    
    this.edtSummary = base.GetControl<global::Galbenia.Windows.Controls.XWSelectorEdit>("edtSummary");
    
    
    this.hbImgBtn2 = base.GetControl<global::Galbenia.Windows.Controls.HBlock>("hbImgBtn2");
    
    
    this.edtAccount = base.GetControl<global::Galbenia.Windows.Controls.XWSelectorEdit>("edtAccount");
    
    
    this.edtAccountTotal = base.GetControl<global::Galbenia.Windows.Controls.NumberEdit>("edtAccountTotal");
    
    
    this.dtpGatheringDate = base.GetControl<global::Galbenia.Windows.Controls.DateEdit>("dtpGatheringDate");
    
    
    this.lbArAp = base.GetControl<global::Galbenia.Windows.Controls.TextEdit>("lbArAp");
    
    
    this.hbImgBtn3 = base.GetControl<global::Galbenia.Windows.Controls.HBlock>("hbImgBtn3");
    
    
    this.edtOType = base.GetControl<global::Galbenia.Windows.Controls.XWSelectorEdit>("edtOType");
    
    
    this.edtRasureTotal = base.GetControl<global::Galbenia.Windows.Controls.NumberEdit>("edtRasureTotal");
    
    
    this.edtRealTotal = base.GetControl<global::Galbenia.Windows.Controls.NumberEdit>("edtRealTotal");
    
    
    this.blkUserDefined = base.GetControl<global::Galbenia.Windows.Controls.VBlock>("blkUserDefined");
    
    
    this.edtUserDefined01 = base.GetControl<global::Galbenia.Windows.Controls.SelectorEdit>("edtUserDefined01");
    
    
    this.edtUserDefined02 = base.GetControl<global::Galbenia.Windows.Controls.SelectorEdit>("edtUserDefined02");
    
    
    this.edtUserDefined03 = base.GetControl<global::Galbenia.Windows.Controls.SelectorEdit>("edtUserDefined03");
    
    
    this.edtUserDefined04 = base.GetControl<global::Galbenia.Windows.Controls.SelectorEdit>("edtUserDefined04");
    
    
    this.edtUserDefined05 = base.GetControl<global::Galbenia.Windows.Controls.SelectorEdit>("edtUserDefined05");
    
    
    this.edtUserDefined06 = base.GetControl<global::Galbenia.Windows.Controls.SelectorEdit>("edtUserDefined06");
    
    
    this.edtUserDefined07 = base.GetControl<global::Galbenia.Windows.Controls.SelectorEdit>("edtUserDefined07");
    
    
    this.edtUserDefined08 = base.GetControl<global::Galbenia.Windows.Controls.SelectorEdit>("edtUserDefined08");
    
    
    this.edtUserDefined09 = base.GetControl<global::Galbenia.Windows.Controls.SelectorEdit>("edtUserDefined09");
    
    
    this.edtUserDefined10 = base.GetControl<global::Galbenia.Windows.Controls.SelectorEdit>("edtUserDefined10");
    
    
    this.edtUserDefined11 = base.GetControl<global::Galbenia.Windows.Controls.DateEdit>("edtUserDefined11");
    
    
    this.edtUserDefined12 = base.GetControl<global::Galbenia.Windows.Controls.DateEdit>("edtUserDefined12");
    
    
    this.edtUserDefined13 = base.GetControl<global::Galbenia.Windows.Controls.DateEdit>("edtUserDefined13");
    
    
    this.edtUserDefined14 = base.GetControl<global::Galbenia.Windows.Controls.NumberEdit>("edtUserDefined14");
    
    
    this.edtUserDefined15 = base.GetControl<global::Galbenia.Windows.Controls.NumberEdit>("edtUserDefined15");
    
    
    this.edtUserDefined16 = base.GetControl<global::Galbenia.Windows.Controls.NumberEdit>("edtUserDefined16");
    
    
    this.MainGrid = base.GetControl<global::Grasp.IndustryTrade.Controls.CMControls.CMXWGrid>("MainGrid");
    
    
    this.imgBtnSerialNo = base.GetControl<global::Grasp.IndustryTrade.Controls.CMControls.CMImageButton>("imgBtnSerialNo");
    
    
    this.imgBtnSerialNoAdd = base.GetControl<global::Grasp.IndustryTrade.Controls.CMControls.CMImageButton>("imgBtnSerialNoAdd");
    
    
    this.SerialGrid = base.GetControl<global::Grasp.IndustryTrade.Controls.CMControls.CMXWGrid>("SerialGrid");
    
    // 绑定事件
    BillSaleAction action = (BillSaleAction)this.Action;
    this.Closing += new System.EventHandler<System.ComponentModel.CancelEventArgs>(action.DoFormCloseing);
    this.Loading += new System.EventHandler(action.DoFormLoading);
    this.Loaded += new System.EventHandler(action.DoFormLoaded);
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
    this.btnLoadFromOther.Click += new System.EventHandler(action.DobtnLoadFromOtherClick);
    this.btnSerialNo.Click += new System.EventHandler(action.DobtnSerialNoClick);
    this.pmiToBillSaleBack.Click += new System.EventHandler(action.DopmiToBillSaleBackClick);
    this.pmiToBillInvoice.Click += new System.EventHandler(action.DopmiToBillInvoiceClick);
    this.pmiBillGathering.Click += new System.EventHandler(action.DopmiBillGatheringClick);
    this.pmiToFactStockInLib.Click += new System.EventHandler(action.DopmiToFactStockInLibClick);
    this.pmiToFactStockOutLib.Click += new System.EventHandler(action.DopmiToFactStockOutLibClick);
    this.meAccount.Click += new System.EventHandler(action.DobtnAccountClick);
    this.meLoadTemplate.Click += new System.EventHandler(action.DobtnLoadTemplateClick);
    this.meRPProcess.Click += new System.EventHandler(action.DobtnRPProcessClick);
    this.meViewVoucher.Click += new System.EventHandler(action.DobtnViewVoucherClick);
    this.btnClose.Click += new System.EventHandler(action.DobtnCloseClick);
    this.edtBillDate.Change += new System.EventHandler(action.DoDataChange);
    this.edtBillDate.LostFocus += new System.EventHandler(action.DoBillDateLostFocus);
    this.edtBillNumber.Change += new System.EventHandler(action.DoDataChange);
    this.edtBillNumber.ButtonClick += new System.EventHandler(action.DoedtBillNumberClick);
    this.edtBType.Change += new System.EventHandler(action.DoDataChange);
    this.edtBType.SelectorInit += new System.EventHandler<Galbenia.Windows.Controls.SelectorInitEventArgs>(action.DoBtypeSelectorInit);
    this.edtBType.SelectorSelected += new System.EventHandler<Galbenia.Windows.Controls.SelectorSelectedEventArgs>(action.DoBTypeSelected);
    this.edtSettleBType.Change += new System.EventHandler(action.DoDataChange);
    this.edtSettleBType.SelectorInit += new System.EventHandler<Galbenia.Windows.Controls.SelectorInitEventArgs>(action.DoSettleBtypeSelectorInit);
    this.edtSettleBType.SelectorSelected += new System.EventHandler<Galbenia.Windows.Controls.SelectorSelectedEventArgs>(action.DoSettleBTypeSelected);
    this.edtEType.Change += new System.EventHandler(action.DoDataChange);
    this.edtEType.SelectorSelected += new System.EventHandler<Galbenia.Windows.Controls.SelectorSelectedEventArgs>(action.DoETypeSelected);
    this.edtDType.Change += new System.EventHandler(action.DoDataChange);
    this.edtDType.SelectorSelected += new System.EventHandler<Galbenia.Windows.Controls.SelectorSelectedEventArgs>(action.DoDTypeSelected);
    this.edtKType.Change += new System.EventHandler(action.DoDataChange);
    this.edtKType.SelectorSelected += new System.EventHandler<Galbenia.Windows.Controls.SelectorSelectedEventArgs>(action.DoKTypeSelected);
    this.edtMType.Change += new System.EventHandler(action.DoDataChange);
    this.edtMType.SelectorSelected += new System.EventHandler<Galbenia.Windows.Controls.SelectorSelectedEventArgs>(action.DoMTypeSelected);
    this.edtSummary.KeyDown += new System.EventHandler<System.Windows.Input.KeyEventArgs>(action.DoSummaryKeyDown);
    this.edtSummary.Change += new System.EventHandler(action.DoDataChange);
    this.edtAccount.Change += new System.EventHandler(action.DoDataChange);
    this.edtAccount.SelectorSelected += new System.EventHandler<Galbenia.Windows.Controls.SelectorSelectedEventArgs>(action.DoAccountSelected);
    this.edtAccount.LostFocus += new System.EventHandler(action.DoAccountLostFocus);
    this.edtAccountTotal.Change += new System.EventHandler(action.DoDataChange);
    this.edtAccountTotal.LostFocus += new System.EventHandler(action.DoAccountTotalLostFocus);
    this.dtpGatheringDate.Change += new System.EventHandler(action.DoDataChange);
    this.edtOType.Change += new System.EventHandler(action.DoDataChange);
    this.edtRasureTotal.Change += new System.EventHandler(action.DoDataChange);
    this.edtRasureTotal.LostFocus += new System.EventHandler(action.DoLostRasureTotal);
    this.edtRealTotal.Change += new System.EventHandler(action.DoDataChange);
    this.edtRealTotal.LostFocus += new System.EventHandler(action.DoLostRealTotal);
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
    this.MainGrid.SummaryChanged += new System.EventHandler(action.DoSummaryChanged);
		}           
	}
}
