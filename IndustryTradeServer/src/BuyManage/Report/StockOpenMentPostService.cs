/*
 * Serves the purchase invoicing and payment analysis as a gather-style report. Initialize sets the
 * page title, and SetQueryParams forces the Filter parameter to 0 after the base has filled in the
 * rest. GetLimit gives the page a permission check. The two data sources run the same invoice
 * statistics procedure: the plain source keeps a second result table as totals, while the
 * server-paged one keeps only the rows.
 */
using System.Data.Common;
using Galbenia.Web.Ajax;
using Galbenia.Web.Script;
using Galbenia.XiWa.Script;
using ServerCommonLibrary.Common;
using ServerCommonLibrary.Proc;
using System.Data;
using CommonServer.Report;

namespace IndustryTradeServer.BuyManage.Report
{
    /// <summary>
    /// 采购开票付款分析
    /// </summary>
    public class StockOpenMentPostService : GatherReportParentService
    {
        #region 初始化

        public override void Initialize()
        {
            base.Initialize();
            Context["Title"] = "采购开票付款分析";
        }

        protected override void SetQueryParams()
        {
            // Called first so that Filter ends up 0 whatever the base assigned.
            base.SetQueryParams();
            queryParams["Filter"] = 0;
        }
        #endregion

        #region Web方法
        [WebMethod,NeedSyncProxy]
        public bool GetLimit()
        {
            // Passes a fixed function code straight to CommonFunc.GetLimit.
            return CommonFunc.GetLimit(1896); 
        }
        #endregion

        #region 数据提供

        public override BaseReportPagerSource GetGridData(HashObject queryParams)
        {
            return new StockOpenMentPostDataSource(AppUtils.ConnectionString, queryParams);
        }

        public override BaseReportPagerSourceOther GetGridDataByServerPager(HashObject queryParams)
        {
            return new StockOpenMentPostDataSourceOther(AppUtils.ConnectionString, queryParams);
        }
        #endregion
    }

    #region DataSource
    [System.Serializable]
    public class StockOpenMentPostDataSource : BaseReportPagerSource
    {
        public StockOpenMentPostDataSource(string value, HashObject queryParams) : base(value, queryParams)
        {
            this.queryParams = queryParams;
        }

        protected override System.Data.DataTable DoQuery(DbHelper dbHelper)
        {
            // The as cast yields null instead of throwing when queryParams is not a HashObject,
            // and the procedure then receives that null.
            System.Data.DataTable[] resultDts = OperationReportProc.P_Xiwa_InvoiceStat(
                dbHelper, this.queryParams as HashObject);
            // Only a second table is read as totals; any further tables are ignored.
            if (resultDts.Length > 1)
                doSumTable = resultDts[1];
            return resultDts[0];
        }
    }

    [System.Serializable]
    public class StockOpenMentPostDataSourceOther : BaseReportPagerSourceOther
    {
        public StockOpenMentPostDataSourceOther(string value, HashObject queryParams) : base(value, queryParams)
        {
            this.queryParams = queryParams;
        }

        protected override System.Data.DataTable DoExQuery(DbHelper dbHelper)
        {
            System.Data.DataTable[] resultDts = OperationReportProc.P_Xiwa_InvoiceStat(
                dbHelper, this.queryParams as HashObject);
            return resultDts[0];
        }
    }
    #endregion
}
