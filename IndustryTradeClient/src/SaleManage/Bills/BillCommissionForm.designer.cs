namespace IndustryTradeClient.SaleManage.Bills {
	using System;
	using System.Windows;
	using System.Windows.Controls;
	using System.Windows.Input;
	using Grasp.IndustryTrade.Controls.CMControls;
	using Galbenia.Windows.Controls;
	using Galbenia.Windows.Controls.Extensions;
	using Galbenia.Windows.Controls.Primitives;
	
	public class BillCommissionForm : Galbenia.Windows.Controls.Form {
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
		
		internal Grasp.IndustryTrade.Controls.CMControls.CMToolButton btnLoadFromOther;
		
		internal Grasp.IndustryTrade.Controls.CMControls.CMToolButton btnSerialNo;
		
		internal Grasp.IndustryTrade.Controls.CMControls.CMToolMenuButton btnBuildBill;
		
		internal Galbenia.Windows.Controls.PopupMenu pmnBuildBill;
		
		internal Galbenia.Windows.Controls.MenuItem pmiToBillCommissionBack;
		
		internal Galbenia.Windows.Controls.MenuItem pmiToBillCommissionSttle;
		
		internal Galbenia.Windows.Controls.MenuItem pmiToFactStockOutLib;
		
		internal Grasp.IndustryTrade.Controls.CMControls.CMToolMenuButton btnOperation;
		
		internal Galbenia.Windows.Controls.PopupMenu pmOperation;
		
		internal Grasp.IndustryTrade.Controls.CMControls.CMToolMenuButton btnView;
		
		internal Galbenia.Windows.Controls.PopupMenu pmView;
		
		internal Galbenia.Windows.Controls.MenuItem meViewVoucher;
		
		internal Galbenia.Windows.Controls.MenuItem meViewPrevBill;
		
		internal Galbenia.Windows.Controls.MenuItem meViewNextBill;
		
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
		
		internal Galbenia.Windows.Controls.XWSelectorEdit edtMType;
		
		internal Galbenia.Windows.Controls.TextEdit lbArAp;
		
		internal Galbenia.Windows.Controls.HBlock hbImgBtn1;
		
		internal Galbenia.Windows.Controls.XWSelectorEdit edtKType;
		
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
		
		internal Grasp.IndustryTrade.Controls.CMControls.CMImageButton imgBtnSerialNo;
		
		internal Grasp.IndustryTrade.Controls.CMControls.CMImageButton imgBtnSerialNoAdd;
		
		internal Grasp.IndustryTrade.Controls.CMControls.CMXWGrid SerialGrid;
		
		[System.Diagnostics.DebuggerNonUserCodeAttribute()]
		protected override void InitializeAction() {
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
			this.btnLoadFromOther = this.GetControl<Grasp.IndustryTrade.Controls.CMControls.CMToolButton>("btnLoadFromOther");
			this.btnSerialNo = this.GetControl<Grasp.IndustryTrade.Controls.CMControls.CMToolButton>("btnSerialNo");
			this.btnBuildBill = this.GetControl<Grasp.IndustryTrade.Controls.CMControls.CMToolMenuButton>("btnBuildBill");
			this.pmnBuildBill = this.GetControl<Galbenia.Windows.Controls.PopupMenu>("pmnBuildBill");
			this.pmiToBillCommissionBack = this.GetControl<Galbenia.Windows.Controls.MenuItem>("pmiToBillCommissionBack");
			this.pmiToBillCommissionSttle = this.GetControl<Galbenia.Windows.Controls.MenuItem>("pmiToBillCommissionSttle");
			this.pmiToFactStockOutLib = this.GetControl<Galbenia.Windows.Controls.MenuItem>("pmiToFactStockOutLib");
			this.btnOperation = this.GetControl<Grasp.IndustryTrade.Controls.CMControls.CMToolMenuButton>("btnOperation");
			this.pmOperation = this.GetControl<Galbenia.Windows.Controls.PopupMenu>("pmOperation");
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
			this.edtBType = this.GetControl<Galbenia.Windows.Controls.XWSelectorEdit>("edtBType");
			this.edtEType = this.GetControl<Galbenia.Windows.Controls.XWSelectorEdit>("edtEType");
			this.edtDType = this.GetControl<Galbenia.Windows.Controls.XWSelectorEdit>("edtDType");
			this.edtMType = this.GetControl<Galbenia.Windows.Controls.XWSelectorEdit>("edtMType");
			this.lbArAp = this.GetControl<Galbenia.Windows.Controls.TextEdit>("lbArAp");
			this.hbImgBtn1 = this.GetControl<Galbenia.Windows.Controls.HBlock>("hbImgBtn1");
			this.edtKType = this.GetControl<Galbenia.Windows.Controls.XWSelectorEdit>("edtKType");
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
			this.imgBtnSerialNo = this.GetControl<Grasp.IndustryTrade.Controls.CMControls.CMImageButton>("imgBtnSerialNo");
			this.imgBtnSerialNoAdd = this.GetControl<Grasp.IndustryTrade.Controls.CMControls.CMImageButton>("imgBtnSerialNoAdd");
			this.SerialGrid = this.GetControl<Grasp.IndustryTrade.Controls.CMControls.CMXWGrid>("SerialGrid");
			var action = ((BillCommissionAction)(Action));
			this.Closing += new EventHandler<System.ComponentModel.CancelEventArgs>(action.DoFormCloseing);
			this.Loading += new EventHandler(action.DoFormLoading);
			this.Loaded += new EventHandler(action.DoFormLoaded);
			this.btnNew.Click += new EventHandler(action.DobtnNewClick);
			this.btnModify.Click += new EventHandler(action.DobtnModifyClick);
			this.btnCancel.Click += new EventHandler(action.DobtnCancelClick);
			this.btnDelete.Click += new EventHandler(action.DobtnDeleteClick);
			this.btnSave.Click += new EventHandler(action.DobtnSaveClick);
			this.meSaveBill.Click += new EventHandler(action.DobtnSaveClick);
			this.meSaveToDraft.Click += new EventHandler(action.DobtnSaveAsClick);
			this.btnAuditing.Click += new EventHandler(action.DobtnAuditing);
			this.meAuditBill.Click += new EventHandler(action.DobtnAuditing);
			this.meUnAuditBill.Click += new EventHandler(action.DobtnUnAuditing);
			this.meReAuditBill.Click += new EventHandler(action.DobtnReAuditing);
			this.btnLoadFromOther.Click += new EventHandler(action.DobtnLoadFromOtherClick);
			this.btnSerialNo.Click += new EventHandler(action.DobtnSerialNoClick);
			this.pmiToBillCommissionBack.Click += new EventHandler(action.DopmiToBillCommissionBackClick);
			this.pmiToBillCommissionSttle.Click += new EventHandler(action.DopmiToBillCommissionSttleClick);
			this.pmiToFactStockOutLib.Click += new EventHandler(action.DopmiToFactStockOutLibClick);
			this.meViewVoucher.Click += new EventHandler(action.DobtnViewVoucherClick);
			this.btnClose.Click += new EventHandler(action.DobtnCloseClick);
			this.edtBillDate.Change += new EventHandler(action.DoDataChange);
			this.edtBillDate.LostFocus += new EventHandler(action.DoBillDateLostFocus);
			this.edtBillNumber.Change += new EventHandler(action.DoDataChange);
			this.edtBillNumber.ButtonClick += new EventHandler(action.DoedtBillNumberClick);
			this.edtBType.Change += new EventHandler(action.DoDataChange);
			this.edtBType.SelectorInit += new EventHandler<Galbenia.Windows.Controls.SelectorInitEventArgs>(action.DoBtypeSelectorInit);
			this.edtBType.SelectorSelected += new EventHandler<Galbenia.Windows.Controls.SelectorSelectedEventArgs>(action.DoBTypeSelected);
			this.edtEType.Change += new EventHandler(action.DoDataChange);
			this.edtEType.SelectorSelected += new EventHandler<Galbenia.Windows.Controls.SelectorSelectedEventArgs>(action.DoETypeSelected);
			this.edtDType.Change += new EventHandler(action.DoDataChange);
			this.edtDType.SelectorSelected += new EventHandler<Galbenia.Windows.Controls.SelectorSelectedEventArgs>(action.DoDTypeSelected);
			this.edtMType.Change += new EventHandler(action.DoDataChange);
			this.edtMType.SelectorSelected += new EventHandler<Galbenia.Windows.Controls.SelectorSelectedEventArgs>(action.DoMTypeSelected);
			this.edtKType.Change += new EventHandler(action.DoDataChange);
			this.edtKType.SelectorSelected += new EventHandler<Galbenia.Windows.Controls.SelectorSelectedEventArgs>(action.DoKTypeSelected);
			this.edtSummary.KeyDown += new EventHandler<System.Windows.Input.KeyEventArgs>(action.DoSummaryKeyDown);
			this.edtSummary.Change += new EventHandler(action.DoDataChange);
			this.edtUserDefined01.Change += new EventHandler(action.DoDataChange);
			this.edtUserDefined02.Change += new EventHandler(action.DoDataChange);
			this.edtUserDefined03.Change += new EventHandler(action.DoDataChange);
			this.edtUserDefined04.Change += new EventHandler(action.DoDataChange);
			this.edtUserDefined05.Change += new EventHandler(action.DoDataChange);
			this.edtUserDefined06.Change += new EventHandler(action.DoDataChange);
			this.edtUserDefined07.Change += new EventHandler(action.DoDataChange);
			this.edtUserDefined08.Change += new EventHandler(action.DoDataChange);
			this.edtUserDefined09.Change += new EventHandler(action.DoDataChange);
			this.edtUserDefined10.Change += new EventHandler(action.DoDataChange);
			this.edtUserDefined11.Change += new EventHandler(action.DoDataChange);
			this.edtUserDefined12.Change += new EventHandler(action.DoDataChange);
			this.edtUserDefined13.Change += new EventHandler(action.DoDataChange);
			this.edtUserDefined14.Change += new EventHandler(action.DoDataChange);
			this.edtUserDefined15.Change += new EventHandler(action.DoDataChange);
			this.edtUserDefined16.Change += new EventHandler(action.DoDataChange);
			this.MainGrid.CellBeginEdit += new EventHandler<Galbenia.Windows.Controls.DataGridCellBeginEditEventArgs>(action.DoCellBeginEdit);
			this.MainGrid.Change += new EventHandler(action.DoDataChange);
			this.MainGrid.ContextMenu += new EventHandler<Galbenia.Windows.Controls.DataGridContextMenuEventArgs>(action.DoContextMenu);
		}
	}
}
