/*
 * Provides the single-item analysis report. OneGoodsAssayShowService sets up the page context in
 * Initialize. GetGridData or GetGridDataByServerPager then builds a data source over the shared
 * connection string with the query parameters it receives. Both data source classes call the same
 * procedure wrapper and return its first table. They differ only in the pager base class and the
 * query override they implement.
 */
using System;
using System.Data;
using Galbenia.Web.Ajax;
using Galbenia.XiWa;
using ServerCommonLibrary.Common;
using ServerCommonLibrary.Proc;
using CommonServer.Report;
using Galbenia.XiWa.Script;
using Galbenia.Web.Script;

namespace IndustryTradeServer.SaleManage.Report
{
    /// <summary> 商品销售统计表报 </summary>
    public class PTypeSaleArrangeMentPostService : SellGatherBaseService
    {
        public override void Initialize()
        {
            base.Initialize();
        }
    }

    public class OneGoodsAssayShowService : BaseReportService
    {
        public override void Initialize()
        {
            base.Initialize();
            this.Context["FormCaption"] = "单品分析";
            // Copies the service's queryParams into the page context after base.Initialize has
            // run, so the page gets the parameters as they stand after base setup.
            this.Context["queryParams"] = this.queryParams;
        }

        public override BaseReportPagerSource GetGridData(HashObject queryParams)
        {
            return new OneGoodsAssayShowDataSource(AppUtils.ConnectionString, queryParams);
        }
        public override BaseReportPagerSourceOther GetGridDataByServerPager(HashObject queryParams)
        {
            return new OneGoodsAssayShowDataSourceOther(AppUtils.ConnectionString, queryParams);
        }
        
    }
    [Serializable]
    public class OneGoodsAssayShowDataSource : BaseReportPagerSource
    {
        public OneGoodsAssayShowDataSource(string value, HashObject queryParams)
            : base(value, queryParams) {
            // Keeps the parameters on the instance, because DoQuery passes them to the procedure
            // wrapper.
            this.queryParams = queryParams;
        }
        protected override DataTable DoQuery(DbHelper dbHelper)
        {
            DataTable[] ds;
            ds = ServerCommonLibrary.Proc.OperationReportProc.P_Xiwa_OneGoodsAssay(dbHelper, queryParams);
            // Only the first table the procedure returns is used and any further tables are
            // ignored; an empty array would throw here.
            return ds[0];
        }
    }

    [Serializable]
    public class OneGoodsAssayShowDataSourceOther : BaseReportPagerSourceOther
    {
        public OneGoodsAssayShowDataSourceOther(string value, HashObject queryParams)
            : base(value, queryParams) {
            // Same parameter handling as the client-paged source, for use by DoExQuery.
            this.queryParams = queryParams;
        }
        protected override DataTable DoExQuery(DbHelper dbHelper)
        {
            DataTable[] ds;
            ds = ServerCommonLibrary.Proc.OperationReportProc.P_Xiwa_OneGoodsAssay(dbHelper, queryParams);
            return ds[0];
        }
    }
}
