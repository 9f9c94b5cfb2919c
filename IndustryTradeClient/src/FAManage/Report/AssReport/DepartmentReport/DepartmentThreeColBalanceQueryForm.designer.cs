using Galbenia.Windows.Controls;

namespace IndustryTradeClient.FAManage.Report.AssReport.DepartmentReport
{
    public class DepartmentThreeColBalanceQueryForm : Form
    {
        #region form initialize

        internal HiddenField queryParams;
        internal TreeView mySummary;
        internal Button btnAdd;
        internal Button btnSave;
        internal Button btnDelete;
        internal RadioButtonList Period;
        internal VPanel PeriodPanel;
        internal DropDownEdit beginPeriodEdit;
        internal DropDownEdit endPeriodEdit;
        internal VPanel DayPanel;
        internal DateEdit beginDayEdit;
        internal DateEdit endDayEdit;
        internal XWSelectorEdit edtAtype;
        internal XWSelectorEdit edtDepartment;
        internal CheckBox chkAccount;
        internal Button btnOk;
        internal CloseButton btnClose;

        /// <summary>
        /// UI初始化
        /// </summary>
        protected override void InitializeAction()
        {
            this.queryParams = GetControl<HiddenField>("queryParams");
            this.mySummary = GetControl<TreeView>("mySummary");
            this.btnAdd = GetControl<Button>("btnAdd");
            this.btnSave = GetControl<Button>("btnSave");
            this.btnDelete = GetControl<Button>("btnDelete");
            this.Period = GetControl<RadioButtonList>("Period");
            this.PeriodPanel = GetControl<VPanel>("PeriodPanel");
            this.beginPeriodEdit = GetControl<DropDownEdit>("beginPeriodEdit");
            this.endPeriodEdit = GetControl<DropDownEdit>("endPeriodEdit");
            this.DayPanel = GetControl<VPanel>("DayPanel");
            this.beginDayEdit = GetControl<DateEdit>("beginDayEdit");
            this.endDayEdit = GetControl<DateEdit>("endDayEdit");
            this.edtAtype = GetControl<XWSelectorEdit>("edtAtype");
            this.edtDepartment = GetControl<XWSelectorEdit>("edtDepartment");
            this.chkAccount = GetControl<CheckBox>("chkAccount");
            this.btnOk = GetControl<Button>("btnOk");
            this.btnClose = GetControl<CloseButton>("btnClose");

            //事件触发
            DepartmentThreeColBalanceQueryAction action = this.Action as DepartmentThreeColBalanceQueryAction;
            this.Loaded += action.DoFormLoaded;
            this.mySummary.TreeNodeRendering += action.DoTreeNodeRendering;
            this.btnAdd.Click += action.DoAddSummary;
            btnSave.Click += action.DoSaveSummary;
            btnDelete.Click += action.DoDeleSummary;
            Period.Change += action.DoDateQuery;
            btnOk.Click += action.DoBtnOk;
        }

        #endregion
    }
}
