/*
 * Runs the account-by-department general ledger report: one account is chosen, and the grid lists
 * its balances for each department. Initialize sets up the account-mode dropdown and the
 * zero-display columns, calls the base setup, then fills the account selector from
 * PageParams["is_Xtypeid"]. The query and selector handlers write the chosen account into
 * PageParams before the grid reloads. The detail button clones PageParams into a detail action,
 * either for the selected row's department or for all departments. PageParams is the state that
 * all of these handlers share.
 */
using System;
using System.Windows;
using System.Windows.Controls;
using ClientCommonLibrary.Common;
using Galbenia.Windows.Controls;
using Galbenia.Windows.Gaml;

using System.Collections.Generic;
using Galbenia.Windows.Common;
using CommonClient.CommonBox;
using Grasp.IndustryTrade.Controls.CMControls;
using System.Data;
using CommonClient;


using IndustryTradeServer.FAManage.Report.AssReport.Proxy;
using IndustryTradeServer.FAManage.Report.AssReport.DepartmentReport.Proxy;

namespace IndustryTradeClient.FAManage.Report.AssReport.DepartmentReport
{
    /// <summary>
    ///科目部门总账 
    /// </summary>
    public class AtypeDepartmentBalanceAction : AssReportParenAction<AtypeDepartmentBalanceForm, AtypeDepartmentBalanceServiceProxy>
    {
        public override void Initialize()
        {
            // The mode dropdown and the zero-display columns are prepared before base.Initialize
            // runs, so the base setup sees both.
            InitialAccountMode(Form.ddeMode);            //加载账套模式

            AddDisplayZeroClumns();
            base.Initialize();

            (Form.edtAtype.SelectorPageParams)["CheckAssis"] = "0001000000";
            (Form.edtAtype.SelectorPageParams)["SelectOption"] = new List<BaseSelectOption>() { BaseSelectOption.Last };

            // Only the value is set here. The full name is looked up on the dispatcher, which
            // queues the call on the UI thread to run after Initialize returns.
            Form.edtAtype.Value = PageParams["is_Xtypeid"];
            Form.Dispatcher.BeginInvoke(() =>
            {
                Form.edtAtype.Text = Service.GetBasicFullName(Form.edtAtype.Value.ToString(), "AtypeCW", "");
            });
        }

        internal void DoBtnQueryClick(object sender, EventArgs e)
        {
            // Opens the query dialog modally. Everything that follows happens only when the
            // dialog's Ok event fires.
            Form form = PageManager.ShowModal(string.Format("{0}/FAManage/Report/AssReport/DepartmentReport/AtypeDepartmentBalanceQuery.gaml",
                                                   "IndustryTrade"));
            form.Ok += (sender1, e1) =>
            {
                // Overwrites the shared PageParams with the dialog's values, so the steps below
                // read the new query.
                form.PageParams.CopyTo(PageParams);
                // Rebuilds the columns first, because InitGrid reads the mode chosen in the
                // dialog.
                InitGrid(true);

                Form.edtAtype.Value = PageParams["is_Xtypeid"];//查询时， 主体参数赋初值
                Form.edtAtype.Text = Service.GetBasicFullName(Form.edtAtype.Value.ToString(), "AtypeCW", "");

                // Keeps is_AtypeId equal to is_Xtypeid before the refresh, the same key that
                // DoSelectorSelected sets.
                PageParams["is_AtypeId"] = PageParams["is_Xtypeid"]; //科目
                RefreshGridData();
            };
        }

        internal void DoBtnDetailClick(object sender, EventArgs e)
        {
            // A two-choice picker. Result 0 is the first item (current department) and 1 is the
            // second (all departments).
            var action = new CommonClient.CommonBox.MultiRadioBoxAction();
            action.PageParams["title"] = "请选择";
            action.PageParams["items"] = new string[] { "当前部门", "所有部门" };
            action.ExecuteModal();
            action.Form.Ok += (s1, e1) =>
            {
                // If the result key is missing, it counts as 0, which means current department.
                int result = action.Form.PageParams.GetValue("result", 0);
                //如果返回结果为“当前部门”即result=0则判断当前选中部门是否为空
                if (result == 0 && (this.grid.SelectedRowData == null ||
                    String.IsNullOrEmpty(this.grid.SelectedRowData.GetValue("typeid", string.Empty))))
                {
                    // Stops here when the current department is chosen but no row, or a row with
                    // an empty typeid, is selected. This prevents a null row from being read
                    // below.
                    MessageBox.Show("请选择一个部门再查看明细账。");
                    return;
                }
                AtypeDepartmentDetailAction adaction = new AtypeDepartmentDetailAction();
                // Works on a clone, so the detail window's parameter changes do not leak back into
                // this report.
                adaction.PageParams = this.PageParams.Clone();
                //当前部门则传入行编号，否则传入空
                adaction.PageParams["is_DtypeId"] = result == 0 ? this.grid.SelectedRowData["typeid"].ToString() : string.Empty;
                //当前部门则传入行编号，否则传入"ALL"
                adaction.PageParams["is_Xtypeid"] = result == 0 ? this.grid.SelectedRowData["typeid"].ToString() : "ALL";

                // The argument is true only when all departments are chosen.
                adaction.PageParams["DetailList"] = this.GetBalanceDetailList(result != 0);
                // The detail view shows zero rows exactly when the zero-filter checkbox is not
                // checked.
                adaction.PageParams["ShowZeroDetail"] = !Form.chkFilterZero.IsChecked;
                adaction.PageParams["DisplayMode"] = this.Form.ddeMode.Text;
                adaction.ExecuteMDI();
            };
        }
        protected override void InitGrid(bool isLoadAType = true)
        {
            // Builds the balance columns for the current mode, with department code and department
            // full name as the row headings.
            InitGeneralBalanceGrid(Form.ddeMode.Text, "部门编号", "部门全名");
            base.InitGrid(true);
        }

        internal override void DoSelectorSelected(object sender, SelectorSelectedEventArgs e)
        {
            // The selected account becomes is_AtypeId before the base handler runs.
            PageParams["is_AtypeId"] = (sender as XWSelectorEdit).Value;
            base.DoSelectorSelected(sender, e);
        }

        protected override void SetReportTitle(CMReportAction action)
        {
            base.SetReportTitle(action);
            // The title is fixed text joined to the mode text. A mode "M" gives "科目部门总账--M".
            action.CMReportName = string.Format("科目部门总账--{0}", Form.ddeMode.Text);
        }

        internal void DoBtnCloseClick(object sender, EventArgs e)
        {
            Form.Close();
        }
        internal void BtnRefreshClick(object sender, EventArgs e)
        {
            RefreshGridData();
        }
        public AtypeDepartmentBalanceAction(AtypeDepartmentBalanceForm form) : base(form) { }
        public AtypeDepartmentBalanceAction() { }
        /// <summary>
        /// Loads the form layout from its gaml file.
        /// </summary>
        protected override AtypeDepartmentBalanceForm CreateForm()
        {
            return GamlReader.LoadForm<AtypeDepartmentBalanceForm>("FAManage/Report/AssReport/DepartmentReport/AtypeDepartmentBalance.gaml");
        }
    }
}
