/*
 * Serves a detail report by giving the grid one of two data sources. Both are built from the
 * application connection string and the caller's query parameters, and both are filled by the
 * stored procedure P_JXC_StockQtyOtherDetail. GetGridData returns the client-paged source, which
 * also keeps a totals table. GetGridDataByServerPager returns the server-paged source, which
 * returns only the detail rows.
 */
using System;
using System.Data;
using Galbenia.Web.Script;
using Galbenia.Web.Ajax;
using ServerCommonLibrary.Common;
using ServerCommonLibrary.Proc;
using System.Web.UI.WebControls;
using CommonServer.Report;

namespace IndustryTradeServer.StockManage.Report
{
	/// <summary>
	/// 库存其他单据明细表
	/// </summary> 
	public class GoodsStockQtyOtherDetailService : DetailReportParentService
	{                
		public override void Initialize()
		{
			base.Initialize();
		
		}

        #region GetGridData
        public override BaseReportPagerSource GetGridData(HashObject queryParams)
        {
            return new GoodsStockQtyOtherDetailDataSource(AppUtils.ConnectionString, queryParams);
        }
        #endregion
        #region GetGridDataByServerPager
        public override BaseReportPagerSourceOther GetGridDataByServerPager(HashObject queryParams)
		{
            return new GoodsStockQtyOtherDetailDataSourceOther(AppUtils.ConnectionString, queryParams);
		}
        #endregion
	}

    [Serializable]
    public class GoodsStockQtyOtherDetailDataSource : BaseReportPagerSource
    {
        public GoodsStockQtyOtherDetailDataSource(string value, HashObject queryParams)
            : base(value, queryParams)
        {
            // DoQuery reads the parameters from this field, so it must hold them before any query
            // runs.
            this.queryParams = queryParams;
        }

        protected override DataTable DoQuery(DbHelper dbHelper)
		{
            // The second result set, if returned, supplies the footer totals. The server-paged
            // source drops it.
            DataTable[] dt = OperationReportProc.P_JXC_StockQtyOtherDetail(dbHelper, this.queryParams);
			if (dt.Length > 1) doSumTable = dt[1];
            // Index 0 is read with no length check, so the procedure must return at least one
            // result set or this line throws.
            return dt[0];
		}
    }
    [Serializable]
    public class GoodsStockQtyOtherDetailDataSourceOther : BaseReportPagerSourceOther
    {
        public GoodsStockQtyOtherDetailDataSourceOther(string value, HashObject queryParams)
            : base(value, queryParams)
        {
            this.queryParams = queryParams;
        }

        protected override DataTable DoExQuery(DbHelper dbHelper)
        {
            DataTable[] dt = OperationReportProc.P_JXC_StockQtyOtherDetail(dbHelper, this.queryParams);
            return dt[0];
        }

    }
}
