using Galbenia.Windows.Controls;

namespace IndustryTradeClient.FAManage.Report.AssReport.VendorReport
{
    public partial class VendorAtypeBalanceQueryForm : Form
    {
        #region control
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
        internal XWSelectorEdit edtBtype;
        internal DropDownEdit edtForeign;
        internal CheckBox chkAccount;
        internal Button btnOk;
        internal CloseButton btnClose;
        #endregion

        [System.Diagnostics.DebuggerNonUserCode]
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
            edtBtype = GetControl<XWSelectorEdit>("edtBtype");
            edtForeign = GetControl<DropDownEdit>("edtForeign");
            chkAccount = GetControl<CheckBox>("chkAccount");
            btnOk = GetControl<Button>("btnOk");
            btnClose = GetControl<CloseButton>("btnClose");
            VendorAtypeBalanceQueryAction action = (VendorAtypeBalanceQueryAction)Action;
            Loaded += action.DoFormLoaded;
            mySummary.TreeNodeRendering += action.DoTreeNodeRendering;
            btnAdd.Click += action.DoAddSummary;
            btnSave.Click += action.DoSaveSummary;
            btnDelete.Click += action.DoDeleSummary;
            Period.Change += action.DoDateQuery;
            btnOk.Click += action.DoBtnOk;
        }
    }
}
