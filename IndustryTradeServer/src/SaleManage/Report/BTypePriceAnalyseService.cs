/*
 * Serves the customer price analysis report. The service sets the form caption and returns one of
 * two grid sources, both built from the page's PageParams. Both run
 * OperationReportProc.P_Xiwa_SaleAnalyse. The client-paged source also keeps an optional second
 * result table as its totals.
 */
using System;
using System.Data;
using System.Data.SqlClient;
using System.Diagnostics.CodeAnalysis;
using System.Runtime.Serialization.Formatters.Binary;
using System.Runtime.Serialization.Json;
using System.Xml.Serialization;
using Galbenia.XiWa.Script;
using Galbenia.Web.Ajax;
using Galbenia.Web.Script;
using ServerCommonLibrary.Bills;
using ServerCommonLibrary.Common;
using CommonServer.Report;
using ServerCommonLibrary.Proc;

namespace IndustryTradeServer.SaleManage.Report
{
    public class BTypePriceAnalyseService : BaseReportService
    {
        public override void Initialize()
        {
            base.Initialize();
            // The caption reads "customer price analysis".
            Context["FormCaption"] = "客户价格分析";
        }

        public override BaseReportPagerSource GetGridData(HashObject queryParams)
        {
            // The source is built from PageParams, the page's own parameters, as is the
            // server-paged source below.
            return new SaleAnalyseShowDataSource(AppUtils.ConnectionString, PageParams);
        }

        public override BaseReportPagerSourceOther GetGridDataByServerPager(HashObject queryParams)
        {
            return new SaleAnalyseShowDataSourceOther(AppUtils.ConnectionString, PageParams);
        }
    }

    [Serializable]
    public class SaleAnalyseShowDataSource : BaseReportPagerSource
    {
        public SaleAnalyseShowDataSource(string value, HashObject queryParams)
            : base(value, queryParams)
        {
            this.queryParams = queryParams;
        }

        #region BaseReportPagerSource 成员

        protected override DataTable DoQuery(DbHelper dbHelper)
        {
            DataTable[] from = OperationReportProc.P_Xiwa_SaleAnalyse(dbHelper, queryParams);
            // When the procedure returns a second table, it is kept as the totals for the summary
            // row.
            if (from.Length > 1)
                this.doSumTable = from[1];
            return from[0];
        }

        #endregion
    }

    [Serializable]
    public class SaleAnalyseShowDataSourceOther : BaseReportPagerSourceOther
    {
        public SaleAnalyseShowDataSourceOther(string value, HashObject queryParams)
            : base(value, queryParams)
        {
            this.queryParams = queryParams;
        }

        #region BaseReportPagerSource 成员

        protected override DataTable DoExQuery(DbHelper dbHelper)
        {
            DataTable[] from = OperationReportProc.P_Xiwa_SaleAnalyse(dbHelper, queryParams);
            // Server-paged variant: only the first table is returned and no totals are kept.
            return from[0];
        }
        #endregion
    }
}
