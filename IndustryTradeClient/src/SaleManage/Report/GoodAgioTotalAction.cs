/*
 * Drives a report of goods totals. It loads the form from a gaml layout and takes its query
 * condition from the shared report condition. When a server context setting is false, it limits
 * the cost and profit fields, and after summaries load it fixes the footer values of two
 * percentage columns.
 */
using System;
using CommonClient.Report;
using ClientCommonLibrary.Common;
using Galbenia.Windows.Controls;
using Galbenia.Windows.Gaml;
using Galbenia.Windows.Common;
using CommonClient.Common;
using IndustryTradeServer.SaleManage.Report.Proxy;
using Carpa.Net;
using Carpa.Collections;
using Grasp.IndustryTrade.Controls.CMControls;

namespace IndustryTradeClient.SaleManage.Report
{
    public class GoodAgioTotalAction : BaseReportAction<GoodAgioTotalForm, GoodAgioTotalServiceProxy>
    {
        public GoodAgioTotalAction(GoodAgioTotalForm form)
            : base(form)
        {
        }

        public GoodAgioTotalAction()
        {
        }

        public override void Initialize()
        {
            base.Initialize();
            SetMyRight();
        }

        private void SetMyRight()
        {
            ClientCommonLibrary.Common.DynamicColumn dc = new ClientCommonLibrary.Common.DynamicColumn(Form.grid, false);
            // Convert.ToBoolean turns a missing (null) CheckModifyTotal entry into false. So
            // unless the server context explicitly says true, the costtotal, profit and
            // profitpercent fields are passed to AddFieldLimit on the grid's DynamicColumn helper.
            if (!System.Convert.ToBoolean(ServerContext["CheckModifyTotal"]))
                dc.AddFieldLimit("costtotal,profit,profitpercent");
        }

        protected override GoodAgioTotalForm CreateForm()
        {
            return GamlReader.LoadForm<GoodAgioTotalForm>("SaleManage/Report/GoodAgioTotal.gaml");
        }

        protected override ClientCommonLibrary.Common.Condition GetQueryCondition(ReportQueryCondition queryCondition)
        {
            return queryCondition.GoodAgioTotalCondition();
        }

        #region 事件
        internal void HClick(object sender, EventArgs e)
        {
            AppUtils.ExecHelp("业务查询/商品折扣统计", false);
        }
        #endregion

        /// <summary>
        /// Percentage footers are not sums of row percentages: each becomes 100 when the total of
        /// its base column is positive and 0 otherwise. For example, a discounttotal of 350 gives
        /// dtpercent 100, and a profit total of −20 gives profitpercent 0.
        /// </summary>
        internal override void gridOnSummaryLoaded(object sender, EventArgs e)
        {
            (sender as XWGrid).Columns["dtpercent"].SummaryValue = GetSummaryValue("discounttotal") > 0 ? 100 : 0;
            (sender as XWGrid).Columns["profitpercent"].SummaryValue = GetSummaryValue("profit") > 0 ? 100 : 0;
        }  
    }
}
