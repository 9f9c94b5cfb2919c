/*
 * Serves a purchase unit price analysis report by giving the reporting framework data sources that
 * run P_Xiwa_GetMinPrice with the caller's query parameters. The service returns one of two
 * sources, one for the regular grid and one for server-side paging, both built on the application
 * connection string. The regular source keeps the first result table as rows and a second, if
 * returned, as totals, while the server-paged source returns only the first table.
 */
using System;
using Galbenia.Web.Ajax;
using Galbenia.Web.Script;
using System.Data;
using Carpa.Common;
using CommonServer.Report;
using CommonServer;
using ServerCommonLibrary.Proc;
using ServerCommonLibrary.Common;
using Galbenia.XiWa.Script;

namespace IndustryTradeServer.BuyManage.Report
{
    /// <summary>
    /// 采购单价分析表
    /// </summary>
    public class PriceAnalyseService : DetailReportParentService
    {

        #region 初始化
        public override void Initialize()
        {
            base.Initialize();
        }
        #endregion

        #region 查询

        public override BaseReportPagerSource GetGridData(HashObject queryParams)
        {
            return new PriceAnalyseDataSource(AppUtils.ConnectionString,queryParams);
        }

        public override BaseReportPagerSourceOther GetGridDataByServerPager(HashObject queryParams)
        {
            return new PriceAnalyseDataSourceOther(AppUtils.ConnectionString, queryParams);
        }

        #endregion

    }
    [Serializable]
    public class PriceAnalyseDataSource : BaseReportPagerSource
    {
        public PriceAnalyseDataSource(string value, HashObject queryParams)
            : base(value, queryParams)
        {
            // Keeps the parameters so DoQuery can pass them to the procedure later.
            this.queryParams = queryParams;
        }

        /// <summary>
        /// The second result table, when present, holds the report totals.
        /// </summary>
        protected override DataTable DoQuery(DbHelper dbHelper)
        {
            // The stored parameters are cast back to HashObject, which holds because the
            // constructor only accepts a HashObject.
            DataTable[] result = OperationReportProc.P_Xiwa_GetMinPrice(dbHelper, (HashObject)queryParams);
            if (result.Length > 1)
                doSumTable = result[1];
            return result[0];
        }
    }
    [Serializable]
    public class PriceAnalyseDataSourceOther : BaseReportPagerSourceOther
    {
        public PriceAnalyseDataSourceOther(string value, HashObject queryParams)
            : base(value, queryParams)
        {
            this.queryParams = queryParams;
        }

        protected override DataTable DoExQuery(DbHelper dbHelper)
        {
            DataTable[] result = OperationReportProc.P_Xiwa_GetMinPrice(dbHelper, (HashObject)queryParams);
            // Any further tables the procedure returns are dropped here, so this path sets no
            // totals table.
            return result[0];
        }
    }
}
