namespace IndustryTradeClient.FAManage.Report.AssReport.CustomerReport
{
    using Galbenia.Windows.Controls;

    public partial class CustomerAtypeBalanceQueryForm : Galbenia.Windows.Controls.Form 
    {

        HiddenField queryParams;
        TreeView mySummary;
        Galbenia.Windows.Controls.Button btnAdd;
        Galbenia.Windows.Controls.Button btnSave;
        Galbenia.Windows.Controls.Button btnDelete;
        internal RadioButtonList Period;
        VPanel PeriodPanel;
        DropDownEdit beginPeriodEdit;
        DropDownEdit endPeriodEdit;
        VPanel DayPanel;
        DateEdit beginDayEdit;
        DateEdit endDayEdit;
        internal XWSelectorEdit edtBtype;
        internal DropDownEdit edtForeign;
        CheckBox chkAccount;
        Galbenia.Windows.Controls.Button btnOk;
        CloseButton btnClose;

        protected override void InitializeAction()
        {
            this.queryParams = this.GetControl<HiddenField>("queryParams");
            this.mySummary = this.GetControl<TreeView>("mySummary");
            this.btnAdd = this.GetControl<Galbenia.Windows.Controls.Button>("btnAdd");
            this.btnSave = this.GetControl<Galbenia.Windows.Controls.Button>("btnSave");
            this.btnDelete = this.GetControl<Galbenia.Windows.Controls.Button>("btnDelete");
            this.Period = this.GetControl<RadioButtonList>("Period");
            this.PeriodPanel = this.GetControl<VPanel>("PeriodPanel");
            this.beginPeriodEdit = this.GetControl<DropDownEdit>("beginPeriodEdit");
            this.endPeriodEdit = this.GetControl<DropDownEdit>("endPeriodEdit");
            this.DayPanel = this.GetControl<VPanel>("DayPanel");
            this.beginDayEdit = this.GetControl<DateEdit>("beginDayEdit");
            this.endDayEdit = this.GetControl<DateEdit>("endDayEdit");
            this.edtBtype = this.GetControl<XWSelectorEdit>("edtBtype");
            this.edtForeign = this.GetControl<DropDownEdit>("edtForeign");
            this.chkAccount = this.GetControl<CheckBox>("chkAccount");
            this.btnOk = this.GetControl<Galbenia.Windows.Controls.Button>("btnOk");
            this.btnClose = this.GetControl<CloseButton>("btnClose");
            CustomerAtypeBalanceQueryAction a = (CustomerAtypeBalanceQueryAction) this.Action;
            this.Loaded += new System.EventHandler(a.DoFormLoaded);
            this.mySummary.TreeNodeRendering += new System.EventHandler<Galbenia.Windows.Controls.TreeNodeRenderingEventArgs>(a.DoTreeNodeRendering);
            this.btnAdd.Click += new System.EventHandler(a.DoAddSummary);
            this.btnSave.Click += new System.EventHandler(a.DoSaveSummary);
            this.btnDelete.Click += new System.EventHandler(a.DoDeleSummary);
            this.Period.Change += new System.EventHandler(a.DoDateQuery);
            this.btnOk.Click += new System.EventHandler(a.DoBtnOk);
        }
    }
}
