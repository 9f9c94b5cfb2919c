/*
 * Drives the employee performance summary report. Initialize points the base report at employee
 * fields, and the condition comes from EmployeeYJCondition. The sales and gathering buttons check
 * the selected row, then GotoOtherPage opens a detail page with the current query plus that
 * employee. DoSummaryLoaded works out the gathering rate shown in the summary row. The search-mode
 * checkbox saves its state in the page, the query and the service config, then reloads the grid.
 */
using System.Windows;
using System.Windows.Controls;
using Carpa.Collections;
using Galbenia.Windows.Common;
using Galbenia.Windows.Controls;
using ClientCommonLibrary.Common;
using CommonClient.Common;
using CommonClient.Report;
using Galbenia.Windows.Controls.Extensions;
using ClientCommonLibrary;

namespace IndustryTradeClient.SaleManage.Report
{
	public class EmployeeHarvestAction : GatherReportParentAction<EmployeeHarvestForm, IndustryTradeServer.SaleManage.Report.Proxy.EmployeeHarvestServiceProxy>
    {
        public override void Initialize()
        {
            base.Initialize();
            // These names match the fields read below: ETypeId in the query, etypeid and sonnum in
            // grid rows.
            parIdName = "ETypeId";
            typeidFieldName = "etypeid";
            sonnumname = "sonnum";
            isListUnshowQuery = true;
            isshowAllType = false;
        }

        /// <summary>
        /// 获得查询条件
        /// </summary>
        /// <param name="queryCondition"></param>
        /// <returns></returns>
        override protected Condition GetQueryCondition(ReportQueryCondition queryCondition)
        {
            return (queryCondition.EmployeeYJCondition());
        }

        /// <summary>
        /// 查看职员“销售”明细账（客户明细）。
        /// </summary>
        internal void btnSellViewClick(object sender, System.EventArgs e)
        {
            //基础资料行，不查看。
            if (grid.SelectedRowData == null ||
                string.IsNullOrEmpty(grid.SelectedRowData.GetValue<string>("etypeid"))) return;
            // Grouping summary rows have no single employee, so nothing opens for them.
            if(CheckSelectRowDataIsGroupingSummaryRow(grid, grid.SelectedRowData)) return;
            // Stops with this message when the row has child records (sonnum > 0), since a detail
            // ledger is shown only for a single employee.
            UIUtils.CheckError(Form.grid.SelectedRowData.GetValue<int>("sonnum") > 0, "不能查看一类基础资料的明细账。");
            // Gives the path IndustryTrade/SaleManage/Report/EmployeeSellDetail.gaml.
            GotoOtherPage(string.Format("{0}/SaleManage/Report/EmployeeSellDetail.gaml", "IndustryTrade"));

        }

        /// <summary>
        /// 查看职员“回款”明细账（客户明细）。
        /// </summary>
        internal void btnGatheringViewClick(object sender, System.EventArgs e)
        {
            //基础资料行，不查看。
            if (grid.SelectedRowData == null ||
                string.IsNullOrEmpty(grid.SelectedRowData.GetValue<string>("etypeid"))) return;
            if(CheckSelectRowDataIsGroupingSummaryRow(grid, grid.SelectedRowData)) return;
            UIUtils.CheckError(Form.grid.SelectedRowData.GetValue<int>("sonnum") > 0, "不能查看一类基础资料的明细账。");
            // Same checks as the sales button, but opens the gathering detail page.
            GotoOtherPage(string.Format("{0}/SaleManage/Report/EmployeeGatheringDetail.gaml", "IndustryTrade"));
        }
        /// <summary>
        /// 转向相应查看明细页面
        /// </summary>
        /// <param name="url">页面路径</param>
        private void GotoOtherPage(string url)
        {
            #region 条件检查
            // Guards direct calls; both buttons have already checked the selection.
            if (Form.grid.SelectedRowData == null) return;
            #endregion

            IHashObject objparam = queryParams.Clone();
            // The detail page gets the current query with the employee id set, and a label made
            // from this page's conditions plus the employee's full name.
            objparam["ETypeId"] = Form.grid.SelectedRowData.GetValue<string>("etypeid");
            objparam["QueryParamStr"] = lblCondition.Text.Trim() + "  经 办 人： " + Form.grid.SelectedRowData.GetValue<string>("etypeid_efullname");
            PageManager.ShowPage(url, objparam);
        }

        internal void DoListBase(object sender, System.EventArgs e)
        {
            // Lists base records for this grid with an empty second argument.
            base.ListBase(Form.grid.Name, "");
        }

        internal void HOnClick(object sender, System.EventArgs e)
        {
            AppUtils.ExecHelp("业务查询/职员业绩统计");
        }

        internal void DoSummaryLoaded(object sender, System.EventArgs e)
        {
            // Rate is gathering over net sales, where net sales is saletotal minus tototal minus
            // erasetotal, each rounded to two places. Example: gathered 50, sales 120, tototal 10,
            // erasetotal 10 gives net 100 and a rate of 50.00. Zero net sales gives 0, and a rate
            // of 0 or below leaves the cell blank.
            decimal totalgather = decimal.Round(System.Convert.ToDecimal((sender as XWGrid).Columns["gathertotal"].SummaryValue), 2);
            decimal totalSale = decimal.Round(System.Convert.ToDecimal((sender as XWGrid).Columns["saletotal"].SummaryValue) -
                System.Convert.ToDecimal((sender as XWGrid).Columns["tototal"].SummaryValue) -
                System.Convert.ToDecimal((sender as XWGrid).Columns["erasetotal"].SummaryValue), 2);
            decimal rate = decimal.Round(((totalSale == 0) ? 0 : (totalgather / totalSale)) * 100, 2);
            if (rate <= 0) (sender as XWGrid).Columns["rate"].SummaryValue = null;
            else(sender as XWGrid).Columns["rate"].SummaryValue = rate;
        }

        internal void DoChkSearchModeChange(object sender, System.EventArgs e)
        {
            // The flag is stored as 1 or 0 for the query and as "T" or "F" under
            // EmployeeYJSearchMode in the config. Then the base refresh reloads the grid with the
            // new mode.
            PageParams["SearchMode"] = Form.chkSearchMode.IsChecked ? 1 : 0;
            queryParams["SearchMode"] = PageParams["SearchMode"];
            Service.SetConfig("EmployeeYJSearchMode", Form.chkSearchMode.IsChecked ? "T" : "F");
            base.RefreshGridData();
        }

        #region 构造函数

        public EmployeeHarvestAction(EmployeeHarvestForm form)
            : base(form) { }

        public EmployeeHarvestAction()
            : base() { }

        protected override EmployeeHarvestForm CreateForm()
        {
            return (Galbenia.Windows.Gaml.GamlReader.LoadForm<EmployeeHarvestForm>("SaleManage/Report/EmployeeHarvest.gaml"));
        }

        protected override void BeforeQueryFormOk()
        {
            base.BeforeQueryFormOk();
            // A new query from the query form starts with no employee selected in either parameter
            // set.
            queryParams["ETypeId"] = "";
            PageParams["ETypeId"] = "";
        }

        #endregion
    }
}
