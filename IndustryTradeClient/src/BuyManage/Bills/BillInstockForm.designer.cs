namespace IndustryTradeClient.BuyManage.Bills {
    using Galbenia.Windows.Controls;
    using Grasp.IndustryTrade.Controls.CMControls;
    
    
    /// <summary>Code-behind for form IndustryTradeClient.BuyManage.Bills.BillInstockForm</summary>
    public class BillInstockForm : Form {
        
        #pragma warning disable 649

        /// <summary>Control btnNew.</summary>
        internal CMToolButton btnNew;
        
        /// <summary>Control btnModify.</summary>
        internal CMToolButton btnModify;
        
        /// <summary>Control btnCancel.</summary>
        internal CMToolButton btnCancel;
        
        /// <summary>Control btnDelete.</summary>
        internal CMToolButton btnDelete;
        
        /// <summary>Control btnSave.</summary>
        internal CMToolButton btnSave;
        
        /// <summary>Control btnAuditing.</summary>
        internal CMToolButton btnAuditing;
        
        /// <summary>Control pmAuditBill.</summary>
        internal PopupMenu pmAuditBill;
        
        /// <summary>Control meAuditBill.</summary>
        internal MenuItem meAuditBill;
        
        /// <summary>Control meUnAuditBill.</summary>
        internal MenuItem meUnAuditBill;
        
        /// <summary>Control meReAuditBill.</summary>
        internal MenuItem meReAuditBill;
        
        /// <summary>Control btnLoadFromOther.</summary>
        internal CMToolButton btnLoadFromOther;
        
        /// <summary>Control btnSerialNo.</summary>
        internal CMToolButton btnSerialNo;
        
        /// <summary>Control btnOperation.</summary>
        internal CMToolMenuButton btnOperation;
        
        /// <summary>Control pmOperation.</summary>
        internal PopupMenu pmOperation;
        
        /// <summary>Control meEsTurn.</summary>
        internal MenuItem meEsTurn;
        
        /// <summary>Control meEsTurnBack.</summary>
        internal MenuItem meEsTurnBack;
        
        /// <summary>Control btnView.</summary>
        internal CMToolMenuButton btnView;
        
        /// <summary>Control pmView.</summary>
        internal PopupMenu pmView;
        
        /// <summary>Control meViewVoucher.</summary>
        internal MenuItem meViewVoucher;
        
        /// <summary>Control meViewPrevBill.</summary>
        internal MenuItem meViewPrevBill;
        
        /// <summary>Control meViewNextBill.</summary>
        internal MenuItem meViewNextBill;
        
        /// <summary>Control btnIntfCommon.</summary>
        internal CMToolMenuButton btnIntfCommon;
        
        /// <summary>Control pmIntfBillMenu.</summary>
        internal PopupMenu pmIntfBillMenu;
        
        /// <summary>Control btnPrint.</summary>
        internal CMToolPrintButton btnPrint;
        
        /// <summary>Control printAction.</summary>
        internal CMReportAction printAction;
        
        /// <summary>Control btnClose.</summary>
        internal CMToolButton btnClose;
        
        /// <summary>Control LbTitle.</summary>
        internal CMTitleLable LbTitle;
        
        /// <summary>Control imgAudit.</summary>
        internal Image imgAudit;
        
        /// <summary>Control imgBillMark.</summary>
        internal Image imgBillMark;
        
        /// <summary>Control ckbShowPopTip.</summary>
        internal CheckBox ckbShowPopTip;
        
        /// <summary>Control lbPrintCount.</summary>
        internal Label lbPrintCount;
        
        /// <summary>Control edtBillDate.</summary>
        internal DateEdit edtBillDate;
        
        /// <summary>Control edtBillNumber.</summary>
        internal ButtonEdit edtBillNumber;
        
        /// <summary>Control lbAuditor.</summary>
        internal Label lbAuditor;
        
        /// <summary>Control edtBType.</summary>
        internal XWSelectorEdit edtBType;
        
        /// <summary>Control edtSettleBType.</summary>
        internal XWSelectorEdit edtSettleBType;
        
        /// <summary>Control edtEType.</summary>
        internal XWSelectorEdit edtEType;
        
        /// <summary>Control edtDType.</summary>
        internal XWSelectorEdit edtDType;
        
        /// <summary>Control edtMType.</summary>
        internal XWSelectorEdit edtMType;
        
        /// <summary>Control hbImgBtn1.</summary>
        internal HBlock hbImgBtn1;
        
        /// <summary>Control edtKType.</summary>
        internal XWSelectorEdit edtKType;
        
        /// <summary>Control edtSummary.</summary>
        internal XWSelectorEdit edtSummary;
        
        /// <summary>Control blkUserDefined.</summary>
        internal VBlock blkUserDefined;
        
        /// <summary>Control edtUserDefined01.</summary>
        internal SelectorEdit edtUserDefined01;
        
        /// <summary>Control edtUserDefined02.</summary>
        internal SelectorEdit edtUserDefined02;
        
        /// <summary>Control edtUserDefined03.</summary>
        internal SelectorEdit edtUserDefined03;
        
        /// <summary>Control edtUserDefined04.</summary>
        internal SelectorEdit edtUserDefined04;
        
        /// <summary>Control edtUserDefined05.</summary>
        internal SelectorEdit edtUserDefined05;
        
        /// <summary>Control edtUserDefined06.</summary>
        internal SelectorEdit edtUserDefined06;
        
        /// <summary>Control edtUserDefined07.</summary>
        internal SelectorEdit edtUserDefined07;
        
        /// <summary>Control edtUserDefined08.</summary>
        internal SelectorEdit edtUserDefined08;
        
        /// <summary>Control edtUserDefined09.</summary>
        internal SelectorEdit edtUserDefined09;
        
        /// <summary>Control edtUserDefined10.</summary>
        internal SelectorEdit edtUserDefined10;
        
        /// <summary>Control edtUserDefined11.</summary>
        internal DateEdit edtUserDefined11;
        
        /// <summary>Control edtUserDefined12.</summary>
        internal DateEdit edtUserDefined12;
        
        /// <summary>Control edtUserDefined13.</summary>
        internal DateEdit edtUserDefined13;
        
        /// <summary>Control edtUserDefined14.</summary>
        internal NumberEdit edtUserDefined14;
        
        /// <summary>Control edtUserDefined15.</summary>
        internal NumberEdit edtUserDefined15;
        
        /// <summary>Control edtUserDefined16.</summary>
        internal NumberEdit edtUserDefined16;
        
        /// <summary>Control MainGrid.</summary>
        internal CMXWGrid MainGrid;
        
        /// <summary>Control imgBtnSerialNo.</summary>
        internal CMImageButton imgBtnSerialNo;
        
        /// <summary>Control imgBtnSerialNoAdd.</summary>
        internal CMImageButton imgBtnSerialNoAdd;
        
        /// <summary>Control SerialGrid.</summary>
        internal CMXWGrid SerialGrid;
        
        #pragma warning restore 649

        [global::System.Diagnostics.DebuggerNonUserCode()]
        protected override void InitializeAction() {
            this.btnNew = this.GetControl<CMToolButton>("btnNew");
            this.btnModify = this.GetControl<CMToolButton>("btnModify");
            this.btnCancel = this.GetControl<CMToolButton>("btnCancel");
            this.btnDelete = this.GetControl<CMToolButton>("btnDelete");
            this.btnSave = this.GetControl<CMToolButton>("btnSave");
            this.btnAuditing = this.GetControl<CMToolButton>("btnAuditing");
            this.pmAuditBill = this.GetControl<PopupMenu>("pmAuditBill");
            this.meAuditBill = this.GetControl<MenuItem>("meAuditBill");
            this.meUnAuditBill = this.GetControl<MenuItem>("meUnAuditBill");
            this.meReAuditBill = this.GetControl<MenuItem>("meReAuditBill");
            this.btnLoadFromOther = this.GetControl<CMToolButton>("btnLoadFromOther");
            this.btnSerialNo = this.GetControl<CMToolButton>("btnSerialNo");
            this.btnOperation = this.GetControl<CMToolMenuButton>("btnOperation");
            this.pmOperation = this.GetControl<PopupMenu>("pmOperation");
            this.meEsTurn = this.GetControl<MenuItem>("meEsTurn");
            this.meEsTurnBack = this.GetControl<MenuItem>("meEsTurnBack");
            this.btnView = this.GetControl<CMToolMenuButton>("btnView");
            this.pmView = this.GetControl<PopupMenu>("pmView");
            this.meViewVoucher = this.GetControl<MenuItem>("meViewVoucher");
            this.meViewPrevBill = this.GetControl<MenuItem>("meViewPrevBill");
            this.meViewNextBill = this.GetControl<MenuItem>("meViewNextBill");
            this.btnIntfCommon = this.GetControl<CMToolMenuButton>("btnIntfCommon");
            this.pmIntfBillMenu = this.GetControl<PopupMenu>("pmIntfBillMenu");
            this.btnPrint = this.GetControl<CMToolPrintButton>("btnPrint");
            this.printAction = this.GetControl<CMReportAction>("printAction");
            this.btnClose = this.GetControl<CMToolButton>("btnClose");
            this.LbTitle = this.GetControl<CMTitleLable>("LbTitle");
            this.imgAudit = this.GetControl<Image>("imgAudit");
            this.imgBillMark = this.GetControl<Image>("imgBillMark");
            this.ckbShowPopTip = this.GetControl<CheckBox>("ckbShowPopTip");
            this.lbPrintCount = this.GetControl<Label>("lbPrintCount");
            this.edtBillDate = this.GetControl<DateEdit>("edtBillDate");
            this.edtBillNumber = this.GetControl<ButtonEdit>("edtBillNumber");
            this.lbAuditor = this.GetControl<Label>("lbAuditor");
            this.edtBType = this.GetControl<XWSelectorEdit>("edtBType");
            this.edtSettleBType = this.GetControl<XWSelectorEdit>("edtSettleBType");
            this.edtEType = this.GetControl<XWSelectorEdit>("edtEType");
            this.edtDType = this.GetControl<XWSelectorEdit>("edtDType");
            this.edtMType = this.GetControl<XWSelectorEdit>("edtMType");
            this.hbImgBtn1 = this.GetControl<HBlock>("hbImgBtn1");
            this.edtKType = this.GetControl<XWSelectorEdit>("edtKType");
            this.edtSummary = this.GetControl<XWSelectorEdit>("edtSummary");
            this.blkUserDefined = this.GetControl<VBlock>("blkUserDefined");
            this.edtUserDefined01 = this.GetControl<SelectorEdit>("edtUserDefined01");
            this.edtUserDefined02 = this.GetControl<SelectorEdit>("edtUserDefined02");
            this.edtUserDefined03 = this.GetControl<SelectorEdit>("edtUserDefined03");
            this.edtUserDefined04 = this.GetControl<SelectorEdit>("edtUserDefined04");
            this.edtUserDefined05 = this.GetControl<SelectorEdit>("edtUserDefined05");
            this.edtUserDefined06 = this.GetControl<SelectorEdit>("edtUserDefined06");
            this.edtUserDefined07 = this.GetControl<SelectorEdit>("edtUserDefined07");
            this.edtUserDefined08 = this.GetControl<SelectorEdit>("edtUserDefined08");
            this.edtUserDefined09 = this.GetControl<SelectorEdit>("edtUserDefined09");
            this.edtUserDefined10 = this.GetControl<SelectorEdit>("edtUserDefined10");
            this.edtUserDefined11 = this.GetControl<DateEdit>("edtUserDefined11");
            this.edtUserDefined12 = this.GetControl<DateEdit>("edtUserDefined12");
            this.edtUserDefined13 = this.GetControl<DateEdit>("edtUserDefined13");
            this.edtUserDefined14 = this.GetControl<NumberEdit>("edtUserDefined14");
            this.edtUserDefined15 = this.GetControl<NumberEdit>("edtUserDefined15");
            this.edtUserDefined16 = this.GetControl<NumberEdit>("edtUserDefined16");
            this.MainGrid = this.GetControl<CMXWGrid>("MainGrid");
            this.imgBtnSerialNo = this.GetControl<CMImageButton>("imgBtnSerialNo");
            this.imgBtnSerialNoAdd = this.GetControl<CMImageButton>("imgBtnSerialNoAdd");
            this.SerialGrid = this.GetControl<CMXWGrid>("SerialGrid");
            IndustryTradeClient.BuyManage.Bills.BillInstockAction CastedAction = ((IndustryTradeClient.BuyManage.Bills.BillInstockAction)(this.Action));
            this.Closing += new System.EventHandler<System.ComponentModel.CancelEventArgs>(CastedAction.DoFormCloseing);
            this.Loading += new System.EventHandler(CastedAction.DoFormLoading);
            this.Loaded += new System.EventHandler(CastedAction.DoFormLoaded);
            this.btnNew.Click += new System.EventHandler(CastedAction.DobtnNewClick);
            this.btnModify.Click += new System.EventHandler(CastedAction.DobtnModifyClick);
            this.btnCancel.Click += new System.EventHandler(CastedAction.DobtnCancelClick);
            this.btnDelete.Click += new System.EventHandler(CastedAction.DobtnDeleteClick);
            this.btnSave.Click += new System.EventHandler(CastedAction.DobtnSaveClick);
            this.btnAuditing.Click += new System.EventHandler(CastedAction.DobtnAuditing);
            this.meAuditBill.Click += new System.EventHandler(CastedAction.DobtnAuditing);
            this.meUnAuditBill.Click += new System.EventHandler(CastedAction.DobtnUnAuditing);
            this.meReAuditBill.Click += new System.EventHandler(CastedAction.DobtnReAuditing);
            this.btnLoadFromOther.Click += new System.EventHandler(CastedAction.DobtnLoadFromOtherClick);
            this.btnSerialNo.Click += new System.EventHandler(CastedAction.DobtnSerialNoClick);
            this.meEsTurn.Click += new System.EventHandler(CastedAction.DobtnEsTurnClick);
            this.meEsTurnBack.Click += new System.EventHandler(CastedAction.DobtnEsTurnBackClick);
            this.meViewVoucher.Click += new System.EventHandler(CastedAction.DobtnViewVoucherClick);
            this.btnClose.Click += new System.EventHandler(CastedAction.DobtnCloseClick);
            this.edtBillDate.Change += new System.EventHandler(CastedAction.DoDataChange);
            this.edtBillDate.LostFocus += new System.EventHandler(CastedAction.DoBillDateLostFocus);
            this.edtBillNumber.Change += new System.EventHandler(CastedAction.DoDataChange);
            this.edtBillNumber.ButtonClick += new System.EventHandler(CastedAction.DoedtBillNumberClick);
            this.edtBType.Change += new System.EventHandler(CastedAction.DoDataChange);
            this.edtBType.SelectorInit += new System.EventHandler<Galbenia.Windows.Controls.SelectorInitEventArgs>(CastedAction.DoBtypeSelectorInit);
            this.edtBType.SelectorSelected += new System.EventHandler<Galbenia.Windows.Controls.SelectorSelectedEventArgs>(CastedAction.DoBTypeSelected);
            this.edtSettleBType.Change += new System.EventHandler(CastedAction.DoDataChange);
            this.edtEType.Change += new System.EventHandler(CastedAction.DoDataChange);
            this.edtEType.SelectorSelected += new System.EventHandler<Galbenia.Windows.Controls.SelectorSelectedEventArgs>(CastedAction.DoETypeSelected);
            this.edtDType.Change += new System.EventHandler(CastedAction.DoDataChange);
            this.edtDType.SelectorSelected += new System.EventHandler<Galbenia.Windows.Controls.SelectorSelectedEventArgs>(CastedAction.DoDTypeSelected);
            this.edtMType.Change += new System.EventHandler(CastedAction.DoDataChange);
            this.edtMType.SelectorSelected += new System.EventHandler<Galbenia.Windows.Controls.SelectorSelectedEventArgs>(CastedAction.DoMTypeSelected);
            this.edtKType.Change += new System.EventHandler(CastedAction.DoDataChange);
            this.edtKType.SelectorSelected += new System.EventHandler<Galbenia.Windows.Controls.SelectorSelectedEventArgs>(CastedAction.DoKTypeSelected);
            this.edtSummary.KeyDown += new System.EventHandler<System.Windows.Input.KeyEventArgs>(CastedAction.DoSummaryKeyDown);
            this.edtSummary.Change += new System.EventHandler(CastedAction.DoDataChange);
            this.edtUserDefined01.Change += new System.EventHandler(CastedAction.DoDataChange);
            this.edtUserDefined02.Change += new System.EventHandler(CastedAction.DoDataChange);
            this.edtUserDefined03.Change += new System.EventHandler(CastedAction.DoDataChange);
            this.edtUserDefined04.Change += new System.EventHandler(CastedAction.DoDataChange);
            this.edtUserDefined05.Change += new System.EventHandler(CastedAction.DoDataChange);
            this.edtUserDefined06.Change += new System.EventHandler(CastedAction.DoDataChange);
            this.edtUserDefined07.Change += new System.EventHandler(CastedAction.DoDataChange);
            this.edtUserDefined08.Change += new System.EventHandler(CastedAction.DoDataChange);
            this.edtUserDefined09.Change += new System.EventHandler(CastedAction.DoDataChange);
            this.edtUserDefined10.Change += new System.EventHandler(CastedAction.DoDataChange);
            this.edtUserDefined11.Change += new System.EventHandler(CastedAction.DoDataChange);
            this.edtUserDefined12.Change += new System.EventHandler(CastedAction.DoDataChange);
            this.edtUserDefined13.Change += new System.EventHandler(CastedAction.DoDataChange);
            this.edtUserDefined14.Change += new System.EventHandler(CastedAction.DoDataChange);
            this.edtUserDefined15.Change += new System.EventHandler(CastedAction.DoDataChange);
            this.edtUserDefined16.Change += new System.EventHandler(CastedAction.DoDataChange);
            this.MainGrid.CellBeginEdit += new System.EventHandler<Galbenia.Windows.Controls.DataGridCellBeginEditEventArgs>(CastedAction.DoCellBeginEdit);
            this.MainGrid.Change += new System.EventHandler(CastedAction.DoDataChange);
            this.MainGrid.ContextMenu += new System.EventHandler<Galbenia.Windows.Controls.DataGridContextMenuEventArgs>(CastedAction.DoContextMenu);
        }
    }
}
