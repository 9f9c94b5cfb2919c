using Galbenia.Windows.Controls;

namespace IndustryTradeClient.FAManage.Report.AssReport.MtypeReport
{
    public class MtypeAtypeBalanceQueryForm : Form
    {
        HiddenField queryParams;
        TreeView mySummary;
        Button btnAdd;
        Button btnSave;
        Button btnDelete;
        RadioButtonList Period;
        VPanel PeriodPanel;
        DropDownEdit beginPeriodEdit;
        DropDownEdit endPeriodEdit;
        VPanel DayPanel;
        DateEdit beginDayEdit;
        DateEdit endDayEdit;
        internal XWSelectorEdit edtMtype;
        CheckBox chkAccount;
        Button btnOk;
        CloseButton btnClose;
        protected override void InitializeAction()
        {
            queryParams = GetControl<HiddenField>("queryParams");
            mySummary = GetControl<TreeView>("mySummary");
            btnAdd = GetControl<Button>("btnAdd");
            btnSave = GetControl<Button>("btnSave");
            btnDelete = GetControl<Button>("btnDelete");
            Period = GetControl<RadioButtonList>("Period");
            PeriodPanel = GetControl<VPanel>("PeriodPanel");
            beginPeriodEdit = GetControl<DropDownEdit>("beginPeriodEdit");
            endPeriodEdit = GetControl<DropDownEdit>("endPeriodEdit");
            DayPanel = GetControl<VPanel>("DayPanel");
            beginDayEdit = GetControl<DateEdit>("beginDayEdit");
            endDayEdit = GetControl<DateEdit>("endDayEdit");
            edtMtype = GetControl<XWSelectorEdit>("edtMtype");
            chkAccount = GetControl<CheckBox>("chkAccount");
            btnOk = GetControl<Button>("btnOk");
            btnClose = GetControl<CloseButton>("btnClose");
            MtypeAtypeBalanceQueryAction action = (MtypeAtypeBalanceQueryAction)Action;

            this.Loaded += new System.EventHandler(action.DoFormLoaded);
            this.mySummary.TreeNodeRendering += new System.EventHandler<TreeNodeRenderingEventArgs>(action.DoTreeNodeRendering);

            this.btnAdd.Click += new System.EventHandler(action.DoAddSummary);
            this.btnSave.Click += new System.EventHandler(action.DoSaveSummary);
            this.btnDelete.Click += new System.EventHandler(action.DoDeleSummary);
            this.Period.Change += new System.EventHandler(action.DoDateQuery);
            this.btnOk.Click += new System.EventHandler(action.DoBtnOk);
        }

    }
}
