#pragma warning disable 1591
namespace IndustryTradeClient.StockManage.Bills {
    
    
    /// <summary>
    /// BillChangePriceForm
    /// </summary>
    public class BillChangePriceForm : Galbenia.Windows.Controls.Form {
        
        internal Grasp.IndustryTrade.Controls.CMControls.CMToolButton btnNew;
        
        internal Grasp.IndustryTrade.Controls.CMControls.CMToolButton btnModify;
        
        internal Grasp.IndustryTrade.Controls.CMControls.CMToolButton btnCancel;
        
        internal Grasp.IndustryTrade.Controls.CMControls.CMToolButton btnDelete;
        
        internal Grasp.IndustryTrade.Controls.CMControls.CMToolButton btnSave;
        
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
        
        internal Galbenia.Windows.Controls.XWSelectorEdit edtOType;
        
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
        
        [System.Diagnostics.DebuggerNonUserCodeAttribute()]
        protected override void InitializeAction() {
            btnNew = this.GetControl<Grasp.IndustryTrade.Controls.CMControls.CMToolButton>("btnNew");
            btnModify = this.GetControl<Grasp.IndustryTrade.Controls.CMControls.CMToolButton>("btnModify");
            btnCancel = this.GetControl<Grasp.IndustryTrade.Controls.CMControls.CMToolButton>("btnCancel");
            btnDelete = this.GetControl<Grasp.IndustryTrade.Controls.CMControls.CMToolButton>("btnDelete");
            btnSave = this.GetControl<Grasp.IndustryTrade.Controls.CMControls.CMToolButton>("btnSave");
            btnAuditing = this.GetControl<Grasp.IndustryTrade.Controls.CMControls.CMToolButton>("btnAuditing");
            pmAuditBill = this.GetControl<Galbenia.Windows.Controls.PopupMenu>("pmAuditBill");
            meAuditBill = this.GetControl<Galbenia.Windows.Controls.MenuItem>("meAuditBill");
            meUnAuditBill = this.GetControl<Galbenia.Windows.Controls.MenuItem>("meUnAuditBill");
            meReAuditBill = this.GetControl<Galbenia.Windows.Controls.MenuItem>("meReAuditBill");
            btnView = this.GetControl<Grasp.IndustryTrade.Controls.CMControls.CMToolMenuButton>("btnView");
            pmView = this.GetControl<Galbenia.Windows.Controls.PopupMenu>("pmView");
            meViewVoucher = this.GetControl<Galbenia.Windows.Controls.MenuItem>("meViewVoucher");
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
            edtEType = this.GetControl<Galbenia.Windows.Controls.XWSelectorEdit>("edtEType");
            edtDType = this.GetControl<Galbenia.Windows.Controls.XWSelectorEdit>("edtDType");
            edtOType = this.GetControl<Galbenia.Windows.Controls.XWSelectorEdit>("edtOType");
            hbImgBtn1 = this.GetControl<Galbenia.Windows.Controls.HBlock>("hbImgBtn1");
            edtMType = this.GetControl<Galbenia.Windows.Controls.XWSelectorEdit>("edtMType");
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
            BillChangePriceAction action = (BillChangePriceAction)this.Action;
            this.Closing += new System.EventHandler<System.ComponentModel.CancelEventArgs>(action.DoFormCloseing);
            this.Loading += new System.EventHandler(action.DoFormLoading);
            this.Loaded += new System.EventHandler(action.DoFormLoaded);
            this.btnNew.Click += new System.EventHandler(action.DobtnNewClick);
            this.btnModify.Click += new System.EventHandler(action.DobtnModifyClick);
            this.btnCancel.Click += new System.EventHandler(action.DobtnCancelClick);
            this.btnDelete.Click += new System.EventHandler(action.DobtnDeleteClick);
            this.btnSave.Click += new System.EventHandler(action.DobtnSaveClick);
            this.btnAuditing.Click += new System.EventHandler(action.DobtnAuditing);
            this.meAuditBill.Click += new System.EventHandler(action.DobtnAuditing);
            this.meUnAuditBill.Click += new System.EventHandler(action.DobtnUnAuditing);
            this.meReAuditBill.Click += new System.EventHandler(action.DobtnReAuditing);
            this.meViewVoucher.Click += new System.EventHandler(action.DobtnViewVoucherClick);
            this.btnClose.Click += new System.EventHandler(action.DobtnCloseClick);
            this.edtBillDate.Change += new System.EventHandler(action.DoDataChange);
            this.edtBillDate.LostFocus += new System.EventHandler(action.DoBillDateLostFocus);
            this.edtBillNumber.Change += new System.EventHandler(action.DoDataChange);
            this.edtBillNumber.ButtonClick += new System.EventHandler(action.DoedtBillNumberClick);
            this.edtEType.Change += new System.EventHandler(action.DoDataChange);
            this.edtEType.SelectorSelected += new System.EventHandler<Galbenia.Windows.Controls.SelectorSelectedEventArgs>(action.DoETypeSelected);
            this.edtDType.Change += new System.EventHandler(action.DoDataChange);
            this.edtDType.SelectorSelected += new System.EventHandler<Galbenia.Windows.Controls.SelectorSelectedEventArgs>(action.DoDTypeSelected);
            this.edtOType.Change += new System.EventHandler(action.DoDataChange);
            this.edtMType.Change += new System.EventHandler(action.DoDataChange);
            this.edtMType.SelectorSelected += new System.EventHandler<Galbenia.Windows.Controls.SelectorSelectedEventArgs>(action.DoMTypeSelected);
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
            this.MainGrid.CellBeginEdit += new System.EventHandler<Galbenia.Windows.Controls.DataGridCellBeginEditEventArgs>(action.DoCellBeginEdit);
            this.MainGrid.Change += new System.EventHandler(action.DoDataChange);
            this.MainGrid.ContextMenu += new System.EventHandler<Galbenia.Windows.Controls.DataGridContextMenuEventArgs>(action.DoContextMenu);
        }
    }
}
#pragma warning restore 1591
