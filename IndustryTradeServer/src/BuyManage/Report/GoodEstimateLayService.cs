/*
 * Serves the expected goods arrival report. The service sets its function number, then hands the
 * connection string and query parameters to a data source. GoodEstimateLayDataSource runs
 * P_Xiwa_GoodsEtimatelay, keeps the grid rows and, when one is returned, a second totals table. It
 * builds the footer from those totals. The server-paged variant is GoodEstimateLayDataSourceOther.
 */
using System;
using Galbenia.Web.Ajax;
using CommonServer.Report;
using ServerCommonLibrary.Common;
using System.Data;
using ServerCommonLibrary.Proc;
using Galbenia.Web.Script;
using Galbenia.XiWa.Script;

namespace IndustryTradeServer.BuyManage.Report
{
    /// <summary>
    /// 商品预计到货统计表
    /// </summary>
    public class GoodestimateLayService:DetailReportParentService
    {
        /// <summary>
        /// 设置页面信息
        /// </summary>
        public override void Initialize()
        {
            // Set before base.Initialize, so any use of functionno during the base setup sees
            // 1721.
            functionno = 1721;
            base.Initialize();
        }

        public override BaseReportPagerSource GetGridData(HashObject queryParams)
        {
            return new GoodEstimateLayDataSource(AppUtils.ConnectionString, queryParams);
        }

        public override BaseReportPagerSourceOther GetGridDataByServerPager(HashObject queryParams)
        {
            return new GoodEstimateLayDataSourceOther(AppUtils.ConnectionString, queryParams);
        }
    }

    /// <summary>
    /// 商品预计到货表数据逻辑
    /// </summary>
    [Serializable]
    public class GoodEstimateLayDataSource : BaseReportPagerSource
    {
        public GoodEstimateLayDataSource(string value, HashObject queryParams)
            : base(value, queryParams)
        {
            this.queryParams = queryParams; 
        }

        protected override DataTable DoQuery(DbHelper dbHelper)
        {
            // The procedure returns an array of tables. Index 0 holds the report rows; index 1,
            // only when the array has more than one table, holds the totals kept in doSumTable.
            DataTable[] sumTableAndDataTable = OperationReportProc.P_Xiwa_GoodsEtimatelay(dbHelper, this.queryParams);
            //如果有汇总数据
            if (sumTableAndDataTable.Length > 1)
                doSumTable = sumTableAndDataTable[1];
            return sumTableAndDataTable[0];
        }

        #region 求合计项
        /// <summary>
        /// 返回存储过程的求合计项
        /// </summary>
        public override void AddSummaryItems(SummaryItemCollection items)
        {
            // sumResult is read by column name, and each footer item takes the value of the column
            // with the same name.
            IHashObject sumResult = base.GetSumData();

            // Quantity totals (qty1, qty, qtyback) are added only when CommonFunc.IsShowQtyFooter
            // returns true. The amount and freedom columns below are added in every case.
            if (CommonFunc.IsShowQtyFooter())
            {
                items.Add("qty1", sumResult["qty1"]);
                items.Add("qty", sumResult["qty"]);
                items.Add("qtyback", sumResult["qtyback"]);
            }

            items.Add("total", sumResult["total"]);
            items.Add("discounttotal", sumResult["discounttotal"]);
            items.Add("redtotal", sumResult["redtotal"]);
            items.Add("totalback", sumResult["totalback"]);
            items.Add("freedom14", sumResult["freedom14"]);
            items.Add("freedom15", sumResult["freedom15"]);
            items.Add("freedom16", sumResult["freedom16"]);
        }
        #endregion
    }
}
