#pragma warning disable 1591

namespace IndustryTradeClient.CAManage.Bills {
    
    
    /// <summary>
    /// BillExpenseWipeOutForm
    /// </summary>
    public class BillExpenseWipeOutForm : Galbenia.Windows.Controls.Form {
        
        /// <summary>
        /// btnNew 控件。
        /// </summary>
        internal Grasp.IndustryTrade.Controls.CMControls.CMToolButton btnNew;
        
        /// <summary>
        /// btnModify 控件。
        /// </summary>
        internal Grasp.IndustryTrade.Controls.CMControls.CMToolButton btnModify;
        
        /// <summary>
        /// btnCancel 控件。
        /// </summary>
        internal Grasp.IndustryTrade.Controls.CMControls.CMToolButton btnCancel;
        
        /// <summary>
        /// btnDelete 控件。
        /// </summary>
        internal Grasp.IndustryTrade.Controls.CMControls.CMToolButton btnDelete;
        
        /// <summary>
        /// btnSave 控件。
        /// </summary>
        internal Grasp.IndustryTrade.Controls.CMControls.CMToolButton btnSave;
        
        /// <summary>
        /// pmSaveBill 控件。
        /// </summary>
        internal Galbenia.Windows.Controls.PopupMenu pmSaveBill;
        
        /// <summary>
        /// meSaveBill 控件。
        /// </summary>
        internal Galbenia.Windows.Controls.MenuItem meSaveBill;
        
        /// <summary>
        /// meSaveToDraft 控件。
        /// </summary>
        internal Galbenia.Windows.Controls.MenuItem meSaveToDraft;
        
        /// <summary>
        /// btnAuditing 控件。
        /// </summary>
        internal Grasp.IndustryTrade.Controls.CMControls.CMToolButton btnAuditing;
        
        /// <summary>
        /// pmAuditBill 控件。
        /// </summary>
        internal Galbenia.Windows.Controls.PopupMenu pmAuditBill;
        
        /// <summary>
        /// meAuditBill 控件。
        /// </summary>
        internal Galbenia.Windows.Controls.MenuItem meAuditBill;
        
        /// <summary>
        /// meUnAuditBill 控件。
        /// </summary>
        internal Galbenia.Windows.Controls.MenuItem meUnAuditBill;
        
        /// <summary>
        /// meReAuditBill 控件。
        /// </summary>
        internal Galbenia.Windows.Controls.MenuItem meReAuditBill;
        
        /// <summary>
        /// btnLoadFromOther 控件。
        /// </summary>
        internal Grasp.IndustryTrade.Controls.CMControls.CMToolButton btnLoadFromOther;
        
        /// <summary>
        /// btnView 控件。
        /// </summary>
        internal Grasp.IndustryTrade.Controls.CMControls.CMToolMenuButton btnView;
        
        /// <summary>
        /// pmView 控件。
        /// </summary>
        internal Galbenia.Windows.Controls.PopupMenu pmView;
        
        /// <summary>
        /// meViewVoucher 控件。
        /// </summary>
        internal Galbenia.Windows.Controls.MenuItem meViewVoucher;
        
        /// <summary>
        /// meViewPrevBill 控件。
        /// </summary>
        internal Galbenia.Windows.Controls.MenuItem meViewPrevBill;
        
        /// <summary>
        /// btnIntfCommon 控件。
        /// </summary>
        internal Grasp.IndustryTrade.Controls.CMControls.CMToolMenuButton btnIntfCommon;
        
        /// <summary>
        /// pmIntfBillMenu 控件。
        /// </summary>
        internal Galbenia.Windows.Controls.PopupMenu pmIntfBillMenu;
        
        /// <summary>
        /// btnPrint 控件。
        /// </summary>
        internal Grasp.IndustryTrade.Controls.CMControls.CMToolPrintButton btnPrint;
        
        /// <summary>
        /// printAction 控件。
        /// </summary>
        internal Grasp.IndustryTrade.Controls.CMControls.CMReportAction printAction;
        
        /// <summary>
        /// btnClose 控件。
        /// </summary>
        internal Grasp.IndustryTrade.Controls.CMControls.CMToolButton btnClose;
        
        /// <summary>
        /// LbTitle 控件。
        /// </summary>
        internal Grasp.IndustryTrade.Controls.CMControls.CMTitleLable LbTitle;
        
        /// <summary>
        /// imgAudit 控件。
        /// </summary>
        internal Galbenia.Windows.Controls.Image imgAudit;
        
        /// <summary>
        /// imgBillMark 控件。
        /// </summary>
        internal Galbenia.Windows.Controls.Image imgBillMark;
        
        /// <summary>
        /// ckbShowPopTip 控件。
        /// </summary>
        internal Galbenia.Windows.Controls.CheckBox ckbShowPopTip;
        
        /// <summary>
        /// lbPrintCount 控件。
        /// </summary>
        internal Galbenia.Windows.Controls.Label lbPrintCount;
        
        /// <summary>
        /// edtBillDate 控件。
        /// </summary>
        internal Galbenia.Windows.Controls.DateEdit edtBillDate;
        
        /// <summary>
        /// edtBillNumber 控件。
        /// </summary>
        internal Galbenia.Windows.Controls.ButtonEdit edtBillNumber;
        
        /// <summary>
        /// lbAuditor 控件。
        /// </summary>
        internal Galbenia.Windows.Controls.Label lbAuditor;
        
        /// <summary>
        /// edtEType 控件。
        /// </summary>
        internal Galbenia.Windows.Controls.XWSelectorEdit edtEType;
        
        /// <summary>
        /// edtDType 控件。
        /// </summary>
        internal Galbenia.Windows.Controls.XWSelectorEdit edtDType;
        
        /// <summary>
        /// edtAccessoryCount 控件。
        /// </summary>
        internal Galbenia.Windows.Controls.NumberEdit edtAccessoryCount;
        
        /// <summary>
        /// edtMType 控件。
        /// </summary>
        internal Galbenia.Windows.Controls.XWSelectorEdit edtMType;
        
        /// <summary>
        /// edtSummary 控件。
        /// </summary>
        internal Galbenia.Windows.Controls.TextEdit edtSummary;
        
        /// <summary>
        /// lbBillTotal 控件。
        /// </summary>
        internal Galbenia.Windows.Controls.TextEdit lbBillTotal;
        
        /// <summary>
        /// lbBalanceedTotal 控件。
        /// </summary>
        internal Galbenia.Windows.Controls.TextEdit lbBalanceedTotal;
        
        /// <summary>
        /// lbBalanceTotal 控件。
        /// </summary>
        internal Galbenia.Windows.Controls.TextEdit lbBalanceTotal;
        
        /// <summary>
        /// hbImgBtn1 控件。
        /// </summary>
        internal Galbenia.Windows.Controls.HBlock hbImgBtn1;
        
        /// <summary>
        /// edtAccount 控件。
        /// </summary>
        internal Galbenia.Windows.Controls.XWSelectorEdit edtAccount;
        
        /// <summary>
        /// edtAccountTotal 控件。
        /// </summary>
        internal Galbenia.Windows.Controls.NumberEdit edtAccountTotal;
        
        /// <summary>
        /// edtOType 控件。
        /// </summary>
        internal Galbenia.Windows.Controls.XWSelectorEdit edtOType;
        
        /// <summary>
        /// blkUserDefined 控件。
        /// </summary>
        internal Galbenia.Windows.Controls.VBlock blkUserDefined;
        
        /// <summary>
        /// edtUserDefined01 控件。
        /// </summary>
        internal Galbenia.Windows.Controls.SelectorEdit edtUserDefined01;
        
        /// <summary>
        /// edtUserDefined02 控件。
        /// </summary>
        internal Galbenia.Windows.Controls.SelectorEdit edtUserDefined02;
        
        /// <summary>
        /// edtUserDefined03 控件。
        /// </summary>
        internal Galbenia.Windows.Controls.SelectorEdit edtUserDefined03;
        
        /// <summary>
        /// edtUserDefined04 控件。
        /// </summary>
        internal Galbenia.Windows.Controls.SelectorEdit edtUserDefined04;
        
        /// <summary>
        /// edtUserDefined05 控件。
        /// </summary>
        internal Galbenia.Windows.Controls.SelectorEdit edtUserDefined05;
        
        /// <summary>
        /// edtUserDefined06 控件。
        /// </summary>
        internal Galbenia.Windows.Controls.SelectorEdit edtUserDefined06;
        
        /// <summary>
        /// edtUserDefined07 控件。
        /// </summary>
        internal Galbenia.Windows.Controls.SelectorEdit edtUserDefined07;
        
        /// <summary>
        /// edtUserDefined08 控件。
        /// </summary>
        internal Galbenia.Windows.Controls.SelectorEdit edtUserDefined08;
        
        /// <summary>
        /// edtUserDefined09 控件。
        /// </summary>
        internal Galbenia.Windows.Controls.SelectorEdit edtUserDefined09;
        
        /// <summary>
        /// edtUserDefined10 控件。
        /// </summary>
        internal Galbenia.Windows.Controls.SelectorEdit edtUserDefined10;
        
        /// <summary>
        /// edtUserDefined11 控件。
        /// </summary>
        internal Galbenia.Windows.Controls.DateEdit edtUserDefined11;
        
        /// <summary>
        /// edtUserDefined12 控件。
        /// </summary>
        internal Galbenia.Windows.Controls.DateEdit edtUserDefined12;
        
        /// <summary>
        /// edtUserDefined13 控件。
        /// </summary>
        internal Galbenia.Windows.Controls.DateEdit edtUserDefined13;
        
        /// <summary>
        /// edtUserDefined14 控件。
        /// </summary>
        internal Galbenia.Windows.Controls.NumberEdit edtUserDefined14;
        
        /// <summary>
        /// edtUserDefined15 控件。
        /// </summary>
        internal Galbenia.Windows.Controls.NumberEdit edtUserDefined15;
        
        /// <summary>
        /// edtUserDefined16 控件。
        /// </summary>
        internal Galbenia.Windows.Controls.NumberEdit edtUserDefined16;
        
        /// <summary>
        /// MainGrid 控件。
        /// </summary>
        internal Grasp.IndustryTrade.Controls.CMControls.CMXWGrid MainGrid;
        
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
            this.btnView = this.GetControl<Grasp.IndustryTrade.Controls.CMControls.CMToolMenuButton>("btnView");
            this.pmView = this.GetControl<Galbenia.Windows.Controls.PopupMenu>("pmView");
            this.meViewVoucher = this.GetControl<Galbenia.Windows.Controls.MenuItem>("meViewVoucher");
            this.meViewPrevBill = this.GetControl<Galbenia.Windows.Controls.MenuItem>("meViewPrevBill");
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
            this.edtEType = this.GetControl<Galbenia.Windows.Controls.XWSelectorEdit>("edtEType");
            this.edtDType = this.GetControl<Galbenia.Windows.Controls.XWSelectorEdit>("edtDType");
            this.edtAccessoryCount = this.GetControl<Galbenia.Windows.Controls.NumberEdit>("edtAccessoryCount");
            this.edtMType = this.GetControl<Galbenia.Windows.Controls.XWSelectorEdit>("edtMType");
            this.edtSummary = this.GetControl<Galbenia.Windows.Controls.TextEdit>("edtSummary");
            this.lbBillTotal = this.GetControl<Galbenia.Windows.Controls.TextEdit>("lbBillTotal");
            this.lbBalanceedTotal = this.GetControl<Galbenia.Windows.Controls.TextEdit>("lbBalanceedTotal");
            this.lbBalanceTotal = this.GetControl<Galbenia.Windows.Controls.TextEdit>("lbBalanceTotal");
            this.hbImgBtn1 = this.GetControl<Galbenia.Windows.Controls.HBlock>("hbImgBtn1");
            this.edtAccount = this.GetControl<Galbenia.Windows.Controls.XWSelectorEdit>("edtAccount");
            this.edtAccountTotal = this.GetControl<Galbenia.Windows.Controls.NumberEdit>("edtAccountTotal");
            this.edtOType = this.GetControl<Galbenia.Windows.Controls.XWSelectorEdit>("edtOType");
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
            
            #line 16 "CAManage/CAManage/Bills/BillExpenseWipeOutForm.xaml"
            BillExpenseWipeOutAction action = ((BillExpenseWipeOutAction)(this.Action));
            
            #line default
            #line hidden
            #line 16 "CAManage/CAManage/Bills/BillExpenseWipeOutForm.xaml"
            this.Closing += new System.EventHandler<System.ComponentModel.CancelEventArgs>(action.DoFormCloseing);
            
            #line default
            #line hidden
            
            #line 373 "CAManage/CAManage/Bills/BillExpenseWipeOutForm.xaml"
            this.Loading += new System.EventHandler(action.DoFormLoading);
            
            #line default
            #line hidden
            
            #line 373 "CAManage/CAManage/Bills/BillExpenseWipeOutForm.xaml"
            this.Loaded += new System.EventHandler(action.DoFormLoaded);
            
            #line default
            #line hidden
            
            #line 27 "CAManage/CAManage/Bills/BillExpenseWipeOutForm.xaml"
            this.btnNew.Click += new System.EventHandler(action.DobtnNewClick);
            
            #line default
            #line hidden
            
            #line 29 "CAManage/CAManage/Bills/BillExpenseWipeOutForm.xaml"
            this.btnModify.Click += new System.EventHandler(action.DobtnModifyClick);
            
            #line default
            #line hidden
            
            #line 31 "CAManage/CAManage/Bills/BillExpenseWipeOutForm.xaml"
            this.btnCancel.Click += new System.EventHandler(action.DobtnCancelClick);
            
            #line default
            #line hidden
            
            #line 33 "CAManage/CAManage/Bills/BillExpenseWipeOutForm.xaml"
            this.btnDelete.Click += new System.EventHandler(action.DobtnDeleteClick);
            
            #line default
            #line hidden
            
            #line 35 "CAManage/CAManage/Bills/BillExpenseWipeOutForm.xaml"
            this.btnSave.Click += new System.EventHandler(action.DobtnSaveClick);
            
            #line default
            #line hidden
            
            #line 42 "CAManage/CAManage/Bills/BillExpenseWipeOutForm.xaml"
            this.meSaveBill.Click += new System.EventHandler(action.DobtnSaveClick);
            
            #line default
            #line hidden
            
            #line 43 "CAManage/CAManage/Bills/BillExpenseWipeOutForm.xaml"
            this.meSaveToDraft.Click += new System.EventHandler(action.DobtnSaveAsClick);
            
            #line default
            #line hidden
            
            #line 48 "CAManage/CAManage/Bills/BillExpenseWipeOutForm.xaml"
            this.btnAuditing.Click += new System.EventHandler(action.DobtnAuditing);
            
            #line default
            #line hidden
            
            #line 56 "CAManage/CAManage/Bills/BillExpenseWipeOutForm.xaml"
            this.meAuditBill.Click += new System.EventHandler(action.DobtnAuditing);
            
            #line default
            #line hidden
            
            #line 57 "CAManage/CAManage/Bills/BillExpenseWipeOutForm.xaml"
            this.meUnAuditBill.Click += new System.EventHandler(action.DobtnUnAuditing);
            
            #line default
            #line hidden
            
            #line 58 "CAManage/CAManage/Bills/BillExpenseWipeOutForm.xaml"
            this.meReAuditBill.Click += new System.EventHandler(action.DobtnReAuditing);
            
            #line default
            #line hidden
            
            #line 60 "CAManage/CAManage/Bills/BillExpenseWipeOutForm.xaml"
            this.btnLoadFromOther.Click += new System.EventHandler(action.DobtnLoadFromOtherClick);
            
            #line default
            #line hidden
            
            #line 67 "CAManage/CAManage/Bills/BillExpenseWipeOutForm.xaml"
            this.meViewVoucher.Click += new System.EventHandler(action.DobtnViewVoucherClick);
            
            #line default
            #line hidden
            
            #line 77 "CAManage/CAManage/Bills/BillExpenseWipeOutForm.xaml"
            this.btnClose.Click += new System.EventHandler(action.DobtnCloseClick);
            
            #line default
            #line hidden
            
            #line 110 "CAManage/CAManage/Bills/BillExpenseWipeOutForm.xaml"
            this.edtBillDate.Change += new System.EventHandler(action.DoDataChange);
            
            #line default
            #line hidden
            
            #line 110 "CAManage/CAManage/Bills/BillExpenseWipeOutForm.xaml"
            this.edtBillDate.LostFocus += new System.EventHandler(action.DoBillDateLostFocus);
            
            #line default
            #line hidden
            
            #line 119 "CAManage/CAManage/Bills/BillExpenseWipeOutForm.xaml"
            this.edtBillNumber.Change += new System.EventHandler(action.DoDataChange);
            
            #line default
            #line hidden
            
            #line 119 "CAManage/CAManage/Bills/BillExpenseWipeOutForm.xaml"
            this.edtBillNumber.ButtonClick += new System.EventHandler(action.DoedtBillNumberClick);
            
            #line default
            #line hidden
            
            #line 163 "CAManage/CAManage/Bills/BillExpenseWipeOutForm.xaml"
            this.edtEType.Change += new System.EventHandler(action.DoDataChange);
            
            #line default
            #line hidden
            
            #line 163 "CAManage/CAManage/Bills/BillExpenseWipeOutForm.xaml"
            this.edtEType.SelectorSelected += new System.EventHandler<Galbenia.Windows.Controls.SelectorSelectedEventArgs>(action.DoETypeSelected);
            
            #line default
            #line hidden
            
            #line 177 "CAManage/CAManage/Bills/BillExpenseWipeOutForm.xaml"
            this.edtDType.Change += new System.EventHandler(action.DoDataChange);
            
            #line default
            #line hidden
            
            #line 177 "CAManage/CAManage/Bills/BillExpenseWipeOutForm.xaml"
            this.edtDType.SelectorSelected += new System.EventHandler<Galbenia.Windows.Controls.SelectorSelectedEventArgs>(action.DoDTypeSelected);
            
            #line default
            #line hidden
            
            #line 193 "CAManage/CAManage/Bills/BillExpenseWipeOutForm.xaml"
            this.edtAccessoryCount.Change += new System.EventHandler(action.DoDataChange);
            
            #line default
            #line hidden
            
            #line 200 "CAManage/CAManage/Bills/BillExpenseWipeOutForm.xaml"
            this.edtMType.Change += new System.EventHandler(action.DoDataChange);
            
            #line default
            #line hidden
            
            #line 200 "CAManage/CAManage/Bills/BillExpenseWipeOutForm.xaml"
            this.edtMType.SelectorSelected += new System.EventHandler<Galbenia.Windows.Controls.SelectorSelectedEventArgs>(action.DoMTypeSelected);
            
            #line default
            #line hidden
            
            #line 215 "CAManage/CAManage/Bills/BillExpenseWipeOutForm.xaml"
            this.edtSummary.KeyDown += new System.EventHandler<System.Windows.Input.KeyEventArgs>(action.DoSummaryKeyDown);
            
            #line default
            #line hidden
            
            #line 215 "CAManage/CAManage/Bills/BillExpenseWipeOutForm.xaml"
            this.edtSummary.Change += new System.EventHandler(action.DoDataChange);
            
            #line default
            #line hidden
            
            #line 286 "CAManage/CAManage/Bills/BillExpenseWipeOutForm.xaml"
            this.edtAccount.Change += new System.EventHandler(action.DoDataChange);
            
            #line default
            #line hidden
            
            #line 295 "CAManage/CAManage/Bills/BillExpenseWipeOutForm.xaml"
            this.edtAccountTotal.Change += new System.EventHandler(action.DoDataChange);
            
            #line default
            #line hidden
            
            #line 302 "CAManage/CAManage/Bills/BillExpenseWipeOutForm.xaml"
            this.edtOType.Change += new System.EventHandler(action.DoDataChange);
            
            #line default
            #line hidden
            
            #line 311 "CAManage/CAManage/Bills/BillExpenseWipeOutForm.xaml"
            this.edtUserDefined01.Change += new System.EventHandler(action.DoDataChange);
            
            #line default
            #line hidden
            
            #line 315 "CAManage/CAManage/Bills/BillExpenseWipeOutForm.xaml"
            this.edtUserDefined02.Change += new System.EventHandler(action.DoDataChange);
            
            #line default
            #line hidden
            
            #line 318 "CAManage/CAManage/Bills/BillExpenseWipeOutForm.xaml"
            this.edtUserDefined03.Change += new System.EventHandler(action.DoDataChange);
            
            #line default
            #line hidden
            
            #line 321 "CAManage/CAManage/Bills/BillExpenseWipeOutForm.xaml"
            this.edtUserDefined04.Change += new System.EventHandler(action.DoDataChange);
            
            #line default
            #line hidden
            
            #line 324 "CAManage/CAManage/Bills/BillExpenseWipeOutForm.xaml"
            this.edtUserDefined05.Change += new System.EventHandler(action.DoDataChange);
            
            #line default
            #line hidden
            
            #line 327 "CAManage/CAManage/Bills/BillExpenseWipeOutForm.xaml"
            this.edtUserDefined06.Change += new System.EventHandler(action.DoDataChange);
            
            #line default
            #line hidden
            
            #line 330 "CAManage/CAManage/Bills/BillExpenseWipeOutForm.xaml"
            this.edtUserDefined07.Change += new System.EventHandler(action.DoDataChange);
            
            #line default
            #line hidden
            
            #line 333 "CAManage/CAManage/Bills/BillExpenseWipeOutForm.xaml"
            this.edtUserDefined08.Change += new System.EventHandler(action.DoDataChange);
            
            #line default
            #line hidden
            
            #line 336 "CAManage/CAManage/Bills/BillExpenseWipeOutForm.xaml"
            this.edtUserDefined09.Change += new System.EventHandler(action.DoDataChange);
            
            #line default
            #line hidden
            
            #line 339 "CAManage/CAManage/Bills/BillExpenseWipeOutForm.xaml"
            this.edtUserDefined10.Change += new System.EventHandler(action.DoDataChange);
            
            #line default
            #line hidden
            
            #line 343 "CAManage/CAManage/Bills/BillExpenseWipeOutForm.xaml"
            this.edtUserDefined11.Change += new System.EventHandler(action.DoDataChange);
            
            #line default
            #line hidden
            
            #line 346 "CAManage/CAManage/Bills/BillExpenseWipeOutForm.xaml"
            this.edtUserDefined12.Change += new System.EventHandler(action.DoDataChange);
            
            #line default
            #line hidden
            
            #line 349 "CAManage/CAManage/Bills/BillExpenseWipeOutForm.xaml"
            this.edtUserDefined13.Change += new System.EventHandler(action.DoDataChange);
            
            #line default
            #line hidden
            
            #line 352 "CAManage/CAManage/Bills/BillExpenseWipeOutForm.xaml"
            this.edtUserDefined14.Change += new System.EventHandler(action.DoDataChange);
            
            #line default
            #line hidden
            
            #line 354 "CAManage/CAManage/Bills/BillExpenseWipeOutForm.xaml"
            this.edtUserDefined15.Change += new System.EventHandler(action.DoDataChange);
            
            #line default
            #line hidden
            
            #line 356 "CAManage/CAManage/Bills/BillExpenseWipeOutForm.xaml"
            this.edtUserDefined16.Change += new System.EventHandler(action.DoDataChange);
            
            #line default
            #line hidden
            
            #line 366 "CAManage/CAManage/Bills/BillExpenseWipeOutForm.xaml"
            this.MainGrid.CellBeginEdit += new System.EventHandler<Galbenia.Windows.Controls.DataGridCellBeginEditEventArgs>(action.DoCellBeginEdit);
            
            #line default
            #line hidden
            
            #line 366 "CAManage/CAManage/Bills/BillExpenseWipeOutForm.xaml"
            this.MainGrid.Change += new System.EventHandler(action.DoDataChange);
            
            #line default
            #line hidden
            
            #line 367 "CAManage/CAManage/Bills/BillExpenseWipeOutForm.xaml"
            this.MainGrid.ContextMenu += new System.EventHandler<Galbenia.Windows.Controls.DataGridContextMenuEventArgs>(action.DoContextMenu);
            
            #line default
            #line hidden
        }
    }
}

#pragma warning restore 1591
