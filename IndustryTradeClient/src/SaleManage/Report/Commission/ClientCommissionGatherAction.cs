/*
 * Runs a summary report of client commission sales that can drill down level by level. Initialize
 * names the query parameter and grid fields used for the client column and its child count. Each
 * time the query dialog closes, the view resets to the grouped top level and the grid reloads. The
 * detail button first asks the server for permission. In the callback it copies the current query
 * range and the selected client into a hash and opens the detail page with it.
 */
namespace IndustryTradeClient.SaleManage.Report.Commission
{
    using System;
    using System.Windows.Controls;
    using Carpa.Net;
    using Galbenia.Windows.Common;
    using Galbenia.Windows.Controls;
    using Galbenia.Windows.Controls.Primitives;
    using Galbenia.Windows.Gaml;
    using ClientCommonLibrary.Common;
    using CommonClient.Common;
    using CommonClient.Report;
    using IndustryTradeServer.SaleManage.Report.Commission.Proxy;


    /// <summary>
    /// 客户委托代销汇总表
    /// </summary>
    public class ClientCommissionGatherAction : GatherReportParentAction<ClientCommissionGatherForm, ClientCommissionGatherServiceProxy>
    {
        public override void Initialize()
        {
            base.Initialize();
            parIdName = "CTypeId";
            typeidFieldName = "bctypeid";
            // This child-count field is the one BtnDetailViewClick checks before it opens the
            // detail page.
            sonnumname = "bctypeid_bcbsonnum";
            Form.grid.AddReplaceBaseInfoCaption("bctypeid", "单位", "客户");
        }

        #region 重写

        /// <summary>
        /// 获取报表查询条件
        /// </summary>
        /// <param name="queryCondition">查询条件窗口对象</param>
        /// <returns>报表查询条件</returns>
        protected override Condition GetQueryCondition(ReportQueryCondition queryCondition)
        {
            return queryCondition.ClinetCommissionGatherCondition();
        }

        #endregion

        #region 查询、查询前点击条件之后
        internal void btnListViewClick(object sender, EventArgs e)
        {
            this.ListBase(this.Form.grid.Name, "");
        }


        protected override void AfterQueryConditonClick()
        {
            // Every new query restarts at CTypeId "00000" with grouping on and the previous-level
            // button disabled. queryParams["IsGroup"] is set to false while the isGroup field is
            // set to true.
            this.Form.btnListView.Text = "列表";
            this.Form.btnPreLevel.IsEnabled = false;
            this.isGroup = true;
            this.queryParams["IsGroup"] = false;
            this.queryParams["CTypeId"] = "00000";
            base.RefreshGridData();
        }
        #endregion
        #region 点击事件

        internal void BtnDetailViewClick(object sender, EventArgs e)
        {
            // With no selected row, or a row whose bctypeid is empty, the click does nothing and
            // no server call is made.
            if (this.Form.grid.SelectedRowData == null || string.IsNullOrEmpty(this.Form.grid.SelectedRowData.GetValue<string>("bctypeid")))
                return;
            // Grouping summary rows are skipped the same way.
            if (this.CheckSelectRowDataIsGroupingSummaryRow(this.grid, grid.SelectedRowData))
                return;

            // The checks and the page opening run inside the callback, after GetLimit answers.
            this.Service.GetLimit((ok) =>
            {
                // Two cases go to CheckError: no permission (ok false), or a non-zero
                // bctypeid_bcbsonnum, which the message treats as a client class.
                UIUtils.CheckError(!ok, "没有使用客户委托代销明细表的权限。");
                // The selected row is read again here, when the callback runs, not at the moment
                // of the click.
                UIUtils.CheckError(Form.grid.SelectedRowData.GetValue<int>("bctypeid_bcbsonnum") != 0, "不能查看一类客户的明细账。");


                var hash = new Carpa.Collections.HashObject();
                // PTypeId, the date range and QueryParamStr come from the current query. CTypeId
                // and the full name come from the selected row.
                hash["PTypeId"] = this.queryParams.GetValue<string>("PTypeId");
                hash["CTypeId"] = Form.grid.SelectedRowData.GetValue<string>("bctypeid");
                hash["BeginDate"] = this.queryParams.GetValue<string>("BeginDate");
                hash["EndDate"] = this.queryParams.GetValue<string>("EndDate");
                hash["QueryParamStr"] = this.queryParams.GetValue<string>("QueryParamStr");
                hash["bctypeid_bcbfullname"] = Form.grid.SelectedRowData.GetValue<string>("bctypeid_bcbfullname");
                // string.Format builds the page path
                // "IndustryTrade/SaleManage/Report/Commission/ClientCommissionDetail.gaml".
                Galbenia.Windows.Controls.PageManager.ShowPage(string.Format("{0}/SaleManage/Report/Commission/ClientCommissionDetail.gaml", "IndustryTrade"), hash);
            });

        }
        #endregion
        #region 帮助
        internal void HClick(object sender, EventArgs e)
        {
            AppUtils.ExecHelp("业务查询/客户委托代销汇总表", false);
        }
        #endregion
        public ClientCommissionGatherAction(ClientCommissionGatherForm form)
            : base(form)
        {

        }
        public ClientCommissionGatherAction()
            : base()
        {

        }
        protected override ClientCommissionGatherForm CreateForm()
        {
            return GamlReader.LoadForm<ClientCommissionGatherForm>("SaleManage/Report/Commission/ClientCommissionGather.gaml");
        }
    }
}
