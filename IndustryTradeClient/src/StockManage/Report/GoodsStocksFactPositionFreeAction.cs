/*
 * Drives a detail report of goods in area warehouse positions. The form is built from a gaml
 * layout, and the query condition is always empty, so the base report query adds no user filters.
 * The refresh button reloads the grid through its pager, and the help button opens a fixed help
 * topic.
 */
using CommonClient.Report;
using ClientCommonLibrary.Common;
using IndustryTradeServer.StockManage.Report.Proxy;
using Galbenia.Windows.Controls;
using Galbenia.Windows.Gaml;
using CommonClient.Common;

namespace IndustryTradeClient.StockManage.Report
{
    /// <summary>
    /// 区域仓货位货物查询—存货明细模式Action
    /// </summary>
    public class GoodsStocksFactPositionFreeAction : DetailReportParentAction<GoodsStocksFactPositionFreeForm, GoodsStocksFactPositionFreeServiceProxy>
    {
        public override void Initialize()
        {
            base.Initialize();
        }
        internal void btnRefreshClick(object sender, System.EventArgs e)
        {
            // Reloads the grid through its pager; no query condition is rebuilt here.
            Form.grid.Pager.Refresh();
        }
        protected override Condition GetQueryCondition(ReportQueryCondition queryCondition)
        {
            // Returns an empty condition, so the free-position query adds no user filters.
            return new Condition();
        }
        internal void HClick(object sender, System.EventArgs e)
        {
            ClientCommonLibrary.Common.AppUtils.ExecHelp("业务查询/空闲货位查询", false);
        }
        #region 构造函数
        public GoodsStocksFactPositionFreeAction(GoodsStocksFactPositionFreeForm form)
            : base(form)
        {
        }

        public GoodsStocksFactPositionFreeAction()
        {
        }

        protected override GoodsStocksFactPositionFreeForm CreateForm()
        {
            // The form is built from this gaml layout rather than constructed in code.
            return GamlReader.LoadForm<GoodsStocksFactPositionFreeForm>(
                "StockManage/Report/GoodsStocksFactPositionFree.gaml");
        }
        #endregion
    }
}
