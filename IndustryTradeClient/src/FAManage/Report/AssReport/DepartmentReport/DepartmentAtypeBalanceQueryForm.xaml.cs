/*
 * Wires the controls of the department balance query form to one
 * DepartmentAtypeBalanceQueryAction. InitializeAction first resolves each markup control by name
 * into its internal field, then casts Action and subscribes the load, summary-tree, period-choice
 * and OK handlers. That order matters because each subscription reads a field that the lookups
 * fill in. The department selector, the account check box, the panels and the date and period
 * editors get no handlers and are kept only as fields.
 */
using System.Windows;
using System.Windows.Controls;

using Galbenia.Windows.Controls;

namespace IndustryTradeClient.FAManage.Report.AssReport.DepartmentReport
{
    /// <summary>
    /// 部门科目余额表查询条件界面
    /// </summary>
    public partial class DepartmentAtypeBalanceQueryForm : Form
    {
        // The controls of its markup (DepartmentAtypeBalanceQueryForm.xaml) and their handlers.
        internal Galbenia.Windows.Controls.HiddenField queryParams;
        /// <summary>
        /// mySummary is the only tree here. Its nodes are drawn through DoTreeNodeRendering, and
        /// btnAdd, btnSave and btnDelete go to the summary handlers.
        /// </summary>
        internal Galbenia.Windows.Controls.TreeView mySummary;
        internal Galbenia.Windows.Controls.Button btnAdd;
        internal Galbenia.Windows.Controls.Button btnSave;
        internal Galbenia.Windows.Controls.Button btnDelete;
        internal Galbenia.Windows.Controls.RadioButtonList Period;
        internal Galbenia.Windows.Controls.VPanel PeriodPanel;
        internal Galbenia.Windows.Controls.DropDownEdit beginPeriodEdit;
        internal Galbenia.Windows.Controls.DropDownEdit endPeriodEdit;
        /// <summary>
        /// A begin/end drop-down pair is fetched next to PeriodPanel and a begin/end date pair next
        /// to DayPanel. Period.Change is the only hook on this group.
        /// </summary>
        internal Galbenia.Windows.Controls.VPanel DayPanel;
        internal Galbenia.Windows.Controls.DateEdit beginDayEdit;
        internal Galbenia.Windows.Controls.DateEdit endDayEdit;
        internal Galbenia.Windows.Controls.XWSelectorEdit edtDepartment;
        internal Galbenia.Windows.Controls.CheckBox chkAccount;
        internal Galbenia.Windows.Controls.Button btnOk;
        /// <summary>
        /// btnClose is a CloseButton and gets no handler in this method.
        /// </summary>
        internal Galbenia.Windows.Controls.CloseButton btnClose;

        protected override void InitializeAction()
        {
            // Every lookup passes the exact x:Name used in the markup, so renaming a control means
            // changing the string here as well.
            queryParams = GetControl<Galbenia.Windows.Controls.HiddenField>("queryParams");
            mySummary = GetControl<Galbenia.Windows.Controls.TreeView>("mySummary");
            btnAdd = GetControl<Galbenia.Windows.Controls.Button>("btnAdd");
            btnSave = GetControl<Galbenia.Windows.Controls.Button>("btnSave");
            btnDelete = GetControl<Galbenia.Windows.Controls.Button>("btnDelete");
            Period = GetControl<Galbenia.Windows.Controls.RadioButtonList>("Period");
            PeriodPanel = GetControl<Galbenia.Windows.Controls.VPanel>("PeriodPanel");
            beginPeriodEdit = GetControl<Galbenia.Windows.Controls.DropDownEdit>("beginPeriodEdit");
            endPeriodEdit = GetControl<Galbenia.Windows.Controls.DropDownEdit>("endPeriodEdit");
            DayPanel = GetControl<Galbenia.Windows.Controls.VPanel>("DayPanel");
            beginDayEdit = GetControl<Galbenia.Windows.Controls.DateEdit>("beginDayEdit");
            endDayEdit = GetControl<Galbenia.Windows.Controls.DateEdit>("endDayEdit");
            edtDepartment = GetControl<Galbenia.Windows.Controls.XWSelectorEdit>("edtDepartment");
            chkAccount = GetControl<Galbenia.Windows.Controls.CheckBox>("chkAccount");
            btnOk = GetControl<Galbenia.Windows.Controls.Button>("btnOk");
            btnClose = GetControl<Galbenia.Windows.Controls.CloseButton>("btnClose");

            // The cast throws InvalidCastException if Action is any other type, so no handler
            // below is attached.
            DepartmentAtypeBalanceQueryAction action = (DepartmentAtypeBalanceQueryAction)Action;
            Loaded += action.DoFormLoaded;
            mySummary.TreeNodeRendering += action.DoTreeNodeRendering;
            btnAdd.Click += action.DoAddSummary;
            btnSave.Click += action.DoSaveSummary;
            btnDelete.Click += action.DoDeleSummary;
            Period.Change += action.DoDateQuery;
            // btnOk.Click goes to DoBtnOk; it is the only handler on the OK and close pair.
            btnOk.Click += action.DoBtnOk;
        }
    }
}
