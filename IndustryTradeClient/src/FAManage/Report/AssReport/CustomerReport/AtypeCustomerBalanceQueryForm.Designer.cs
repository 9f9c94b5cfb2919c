namespace IndustryTradeClient.FAManage.Report.AssReport.CustomerReport
{
    using Galbenia.Windows.Controls;
    
    public partial class AtypeCustomerBalanceQueryForm : Galbenia.Windows.Controls.Form 
    {

        // Fields
        HiddenField queryParams;
        TreeView mySummary;
        Galbenia.Windows.Controls.Button btnAdd;
        Galbenia.Windows.Controls.Button btnSave;
        Galbenia.Windows.Controls.Button btnDelete;
        internal XWSelectorEdit edtAtype;
        internal DropDownEdit edtForeign;
        internal CheckBox chkAccount;
        internal RadioButtonList Period;
        VPanel PeriodPanel;
        DropDownEdit beginPeriodEdit;
        DropDownEdit endPeriodEdit;
        VPanel DayPanel;
        DateEdit beginDayEdit;
        DateEdit endDayEdit;
        internal TreeView tvXType;
        internal Galbenia.Windows.Controls.Button btnSelect;
        internal Galbenia.Windows.Controls.Button btnRemove;
        internal Galbenia.Windows.Controls.Button btnAllSelect;
        internal Galbenia.Windows.Controls.Button btnAllRemove;
        internal SpinEdit edtLevel;
        internal ListBox lbSelected;
        Galbenia.Windows.Controls.Button btnOk;
        CloseButton btnClose;

        protected override void InitializeAction()
        {
            this.queryParams = this.GetControl<HiddenField>("queryParams");
            this.mySummary = this.GetControl<TreeView>("mySummary");
            this.btnAdd = this.GetControl<Galbenia.Windows.Controls.Button>("btnAdd");
            this.btnSave = this.GetControl<Galbenia.Windows.Controls.Button>("btnSave");
            this.btnDelete = this.GetControl<Galbenia.Windows.Controls.Button>("btnDelete");
            this.edtAtype = this.GetControl<XWSelectorEdit>("edtAtype");
            this.edtForeign = this.GetControl<DropDownEdit>("edtForeign");
            this.chkAccount = this.GetControl<CheckBox>("chkAccount");
            this.Period = this.GetControl<RadioButtonList>("Period");
            this.PeriodPanel = this.GetControl<VPanel>("PeriodPanel");
            this.beginPeriodEdit = this.GetControl<DropDownEdit>("beginPeriodEdit");
            this.endPeriodEdit = this.GetControl<DropDownEdit>("endPeriodEdit");
            this.DayPanel = this.GetControl<VPanel>("DayPanel");
            this.beginDayEdit = this.GetControl<DateEdit>("beginDayEdit");
            this.endDayEdit = this.GetControl<DateEdit>("endDayEdit");
            this.tvXType = this.GetControl<TreeView>("tvXType");
            this.btnSelect = this.GetControl<Galbenia.Windows.Controls.Button>("btnSelect");
            this.btnRemove = this.GetControl<Galbenia.Windows.Controls.Button>("btnRemove");
            this.btnAllSelect = this.GetControl<Galbenia.Windows.Controls.Button>("btnAllSelect");
            this.btnAllRemove = this.GetControl<Galbenia.Windows.Controls.Button>("btnAllRemove");
            this.edtLevel = this.GetControl<SpinEdit>("edtLevel");
            this.lbSelected = this.GetControl<ListBox>("lbSelected");
            this.btnOk = this.GetControl<Galbenia.Windows.Controls.Button>("btnOk");
            this.btnClose = this.GetControl<CloseButton>("btnClose");
            AtypeCustomerBalanceQueryAction a = (AtypeCustomerBalanceQueryAction) this.Action;
            this.Loaded += new System.EventHandler(a.DoFormLoaded);
            this.mySummary.TreeNodeRendering += new  System.EventHandler<Galbenia.Windows.Controls.TreeNodeRenderingEventArgs>(a.DoTreeNodeRendering);
            this.btnAdd.Click += new System.EventHandler(a.DoAddSummary);
            this.btnSave.Click += new System.EventHandler(a.DoSaveSummary);
            this.btnDelete.Click += new System.EventHandler(a.DoDeleSummary);
            this.Period.Change += new System.EventHandler(a.DoDateQuery);
            this.btnSelect.Click += new System.EventHandler(a.btnSelect_Click);
            this.btnRemove.Click += new System.EventHandler(a.btnRemove_Click);
            this.btnAllSelect.Click += new System.EventHandler(a.btnAllSelect_Click);
            this.btnAllRemove.Click += new System.EventHandler(a.btnAllRemove_Click);
            this.btnOk.Click += new System.EventHandler(a.DoBtnOk);
        }
    }
}
