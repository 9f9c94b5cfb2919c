/*
 * Serves the physical-goods quantity report. The service sets up the page, and for each grid query
 * it passes the query parameters to StockNumberDetailDataSource, whose DoQuery runs the stock-list
 * procedure and splits the result into detail rows and an optional totals table.
 */
using ServerCommonLibrary.Proc;
using ServerCommonLibrary.Common;
using CommonServer.Report;
using Galbenia.Web.Ajax;
using Galbenia.Web.Script;
using Galbenia.XiWa.Script;
using System.Data;
using System;

namespace IndustryTradeServer.StockManage.Report
{
    /// <summary>
    /// 实物商品数量分析表
    /// </summary>
    public class StockNumberDetailService : DetailReportParentService
    {
        public override void Initialize()
        {
            base.Initialize();

            if ("CMSQ".Equals("GM"))
                Context["show"] = true;
            else
                Context["show"] = false;
        }

        /// <summary>
        /// A new data source is built for each request from the application connection string and
        /// the caller's query parameters.
        /// </summary>
        public override BaseReportPagerSource GetGridData(HashObject queryParams)
        {
            return new StockNumberDetailDataSource(AppUtils.ConnectionString, queryParams);
        }
        protected override void SetQueryParams()
        {
            base.SetQueryParams();
        }
    }


    [Serializable]
    public class StockNumberDetailDataSource : BaseReportPagerSource
    {
        public StockNumberDetailDataSource(string value, HashObject queryParams)
            : base(value, queryParams)
        {
            this.queryParams = queryParams;
        }

        protected override DataTable DoQuery(DbHelper dbHelper)
        {
            DataTable[] dtAry = OperationReportProc.P_Xiwa_StockList(dbHelper,this.queryParams);
            // Only the first table is required; a second table, when the procedure returns one,
            // becomes the totals row set.
            if (dtAry.Length > 1)
                doSumTable = dtAry[1];
            return dtAry[0];
        }
    }
}
