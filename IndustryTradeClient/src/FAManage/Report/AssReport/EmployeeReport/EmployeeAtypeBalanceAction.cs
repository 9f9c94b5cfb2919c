/*
 * Runs the employee account balance report: it builds the form, keeps the selected employee in
 * sync between the selector and the page parameters, and refreshes the grid when those change. The
 * query dialog, the selector and the refresh button all end in RefreshGridData. The page
 * parameters are the shared state. The employee id is stored under is_Xtypeid and is also mirrored
 * into is_EtypeId before each query. The detail button opens a drill-down window with a copy of
 * those parameters.
 */
using System.Collections.Generic;
using Galbenia.Windows.Controls;
using ClientCommonLibrary.Common;
using Grasp.IndustryTrade.Controls.CMControls;
using IndustryTradeClient.FAManage.Common;
using IndustryTradeServer.FAManage.Report.AssReport;
using IndustryTradeServer.FAManage.Report.AssReport.EmployeeReport.Proxy;
using System.Windows;

namespace IndustryTradeClient.FAManage.Report.AssReport.EmployeeReport
{
    /// <summary>
    /// 职员科目余额表动作
    /// </summary>
    public class EmployeeAtypeBalanceAction : AssReportParenAction<EmployeeAtypeBalanceForm, EmployeeAtypeBalanceServiceProxy>
    {
        public EmployeeAtypeBalanceAction(EmployeeAtypeBalanceForm form)
            : base(form)
        {
        }

        public EmployeeAtypeBalanceAction()
        {
        }

        protected override EmployeeAtypeBalanceForm CreateForm()
        {
            return Galbenia.Windows.Gaml.GamlReader.LoadForm<EmployeeAtypeBalanceForm>
                (@"FAManage/Report/AssReport/EmployeeReport/EmployeeAtypeBalance.gaml");
        }

        public override void Initialize()
        {
            // The account mode selector and isXXKM are set before base.Initialize() runs, so base
            // initialisation sees both.
            InitialAccountMode(Form.ddeMode);
            isXXKM = true;
            AddDisplayZeroClumns();// 添加专属于余额表的已结转科目和无发生额科目显示的配置
            base.Initialize();
            Form.edtEtype.SelectorPageParams["SelectOption"] = new List<BaseSelectOption>() { BaseSelectOption.Display };
            // The employee id comes from is_Xtypeid; it must be non-null, because the deferred
            // lookup below calls ToString on it.
            Form.edtEtype.Value = PageParams["is_Xtypeid"];
            // The full name is fetched later on the dispatcher queue, so the form can finish
            // loading before the service call runs.
            Form.Dispatcher.BeginInvoke(() =>
            {
                Form.edtEtype.Text = Service.GetBasicFullName(Form.edtEtype.Value.ToString(), "Employee", string.Empty);
            });
        }

        internal void DoBtnQueryClick(object sender, System.EventArgs e)
        {
            Form form = PageManager.ShowModal(string.Format("{0}/FAManage/Report/AssReport/EmployeeReport/EmployeeAtypeBalanceQuery.gaml", "IndustryTrade"));
            // Nothing happens if the dialog is cancelled. On Ok, the dialog's parameters are
            // copied in first, so every later step reads the new conditions.
            form.Ok += (sender1, e1) =>
            {
                form.PageParams.CopyTo(PageParams);
                InitGrid();
                Form.edtEtype.Value = PageParams["is_Xtypeid"];
                Form.edtEtype.Text = Service.GetBasicFullName(Form.edtEtype.Value.ToString(), "Employee", string.Empty);
                // is_EtypeId is kept equal to is_Xtypeid, just as DoSelectorSelected does.
                PageParams["is_EtypeId"] = PageParams["is_Xtypeid"];
                RefreshGridData();
            };
        }

        internal void DoBtnDetailClick(object sender, System.EventArgs e)
        {
            var detailAction = new EmployeeAtypeDetailAction();
            // The detail window gets a clone, so its changes to parameters do not reach this
            // report.
            detailAction.PageParams = PageParams.Clone();
            detailAction.PageParams["DetailList"] = GetBalanceDetailList(true);
            detailAction.PageParams["DisplayMode"] = Form.ddeMode.Text;
            detailAction.ExecuteMDI();
        }

        protected override void InitGrid(bool isLoadAType = true)
        {
            // Columns are laid out for the current mode text, with account number and account full
            // name as the key columns.
            InitGeneralBalanceGrid(Form.ddeMode.Text, "科目编号", "科目全名");
            base.InitGrid();
        }

        internal override void DoSelectorSelected(object sender, SelectorSelectedEventArgs e)
        {
            // Both employee keys take the selector value in one assignment before the base handler
            // runs.
            PageParams["is_EtypeId"] = PageParams["is_Xtypeid"] = Form.edtEtype.Value;
            base.DoSelectorSelected(sender, e);
        }

        protected override void SetReportTitle(CMReportAction action)
        {
            base.SetReportTitle(action);
            // Set after the base call, so this name replaces whatever the base assigned, for
            // example "职员科目总账--" followed by the mode text.
            action.CMReportName = string.Format(@"职员科目总账--{0}", Form.ddeMode.Text);
        }

        internal void DoBtnCloseClick(object sender, System.EventArgs e)
        {
            Form.Close();
        }

        internal void BtnRefreshClick(object sender, System.EventArgs e)
        {
            RefreshGridData();
        }
    }
}
