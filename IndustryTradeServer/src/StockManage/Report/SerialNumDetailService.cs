/*
 * Serves the serial number detail report by returning one of two data sources, and both run the
 * stored procedure P_XIWA_SerialNumDetail with the caller's query parameters. GetGridData returns
 * the client-paged source, which also keeps a totals table. GetGridDataByServerPager returns the
 * server-paged source. Initialize and SetQueryParams only call the base class. Neither constructor
 * assigns queryParams itself, and each query casts the inherited field to HashObject.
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
	/// 序列号明细帐
	/// </summary> 
	public class SerialNumDetailService : DetailReportParentService
	{                
		public override void Initialize()
		{
			base.Initialize();
		
		}
        #region SetQueryParams
        protected override void SetQueryParams()
        {
            // Only the base runs here, so the procedure gets the parameters exactly as the base
            // class prepares them.
            base.SetQueryParams();
        }
        #endregion
        #region GetGridData
        public override BaseReportPagerSource GetGridData(HashObject queryParams)
        {
            return new SerialNumDetailDataSource(AppUtils.ConnectionString, queryParams);
        }
        #endregion
        #region GetGridDataByServerPager
        public override BaseReportPagerSourceOther GetGridDataByServerPager(HashObject queryParams)
		{
            return new SerialNumDetailDataSourceOther(AppUtils.ConnectionString, queryParams);
		}
        #endregion
     
	}

    [Serializable]
    public class SerialNumDetailDataSource : BaseReportPagerSource
    {
        public SerialNumDetailDataSource(string value, HashObject queryParams)
            : base(value, queryParams)
        {


        }

        protected override DataTable DoQuery(DbHelper dbHelper)
        {
            // The second result set, when returned, holds the footer totals. The server-paged
            // source below ignores it.
            DataTable[] dt = OperationReportProc.P_XIWA_SerialNumDetail(dbHelper, (HashObject)queryParams);
            if (dt.Length > 1) doSumTable = dt[1];
            return dt[0];
        }

    }
    [Serializable]
    public class SerialNumDetailDataSourceOther : BaseReportPagerSourceOther
    {
        public SerialNumDetailDataSourceOther(string value, HashObject queryParams)
            : base(value, queryParams)
        {
        }

        /// <summary>
        /// Only the detail rows are used. The procedure's totals are not taken here.
        /// </summary>
        protected override DataTable DoExQuery(DbHelper dbHelper)
        {
            // The inherited field is cast back to HashObject, so it must hold one, or the cast
            // throws before the procedure runs.
            DataTable[] dt = OperationReportProc.P_XIWA_SerialNumDetail(dbHelper, (HashObject)queryParams);
            return dt[0];
        }

    }
}
