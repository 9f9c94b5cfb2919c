/*
 * Backs the reject notice query report. The service gives the report framework one of two data
 * sources, each built from the application connection string and the query parameters: one for
 * client-side paging and one for server paging. It also deletes a notice by voucher code through a
 * stored procedure. Both sources run the same query procedure and return its first table as the
 * grid rows.
 */
using System;
using System.Data;
using Galbenia.Web.Ajax;
using Galbenia.Web.Script;
using Galbenia.XiWa;
using Galbenia.XiWa.Script;
using ServerCommonLibrary.Common;
using ServerCommonLibrary.Proc;
using CommonServer.Report;

namespace IndustryTradeServer.BuyManage.Report
{
    #region [服务 RejectNoticeQueryService] 采购通知单查询

    /// <summary> 采购通知单查询 </summary>
    public class RejectNoticeQueryService : DetailReportParentService
    {
        /// <summary>
        /// Return notice query report page.
        /// </summary>
        public override void Initialize()
        {
            base.Initialize();
        }

        public override BaseReportPagerSource GetGridData(HashObject queryParams)
        {
            return new RejectNoticeQueryDataSource(AppUtils.ConnectionString, queryParams);
        }
        /// <summary>
        /// This server-paged factory mirrors GetGridData, so a change to the query parameters or
        /// the procedure affects both paging modes alike.
        /// </summary>
        public override BaseReportPagerSourceOther GetGridDataByServerPager(HashObject queryParams)
        {
            return new RejectNoticeQueryDataSourceOther(AppUtils.ConnectionString, queryParams);
        }
        [WebMethod]
        public void DelRejectNotice(int Vchcode)
        {
            // The delete is done entirely by the stored procedure; this page does no checks of its
            // own.
            using (DbHelper dbHelper = AppUtils.CreateDBHelper())
            {
                dbHelper.AddParameter("@VchCode", Vchcode);
                dbHelper.ExecuteNonQueryProcedure("P_Bill_DelRejectNotice");
            }
        }
    }
    [Serializable]
    public class RejectNoticeQueryDataSource : BaseReportPagerSource {
        public RejectNoticeQueryDataSource(string value, HashObject queryParams)
            : base(value, queryParams) {
            // The same parameters are kept here so that DoQuery builds its procedure call from
            // exactly what the base class was given.
            this.queryParams = queryParams;
        }
        protected override DataTable DoQuery(DbHelper dbHelper) {
            // The procedure returns an array of tables: index 0 always holds the grid rows, and
            // any later table is extra.
            DataTable[] ds = OperationReportProc.P_JXC_RejectNoticeQuery(dbHelper, queryParams);
            // An optional second table from the procedure supplies the footer totals.
            if (ds.Length > 1)
                doSumTable = ds[1];
            return ds[0];
        }
    }
    [Serializable]
    public class RejectNoticeQueryDataSourceOther : BaseReportPagerSourceOther {
        public RejectNoticeQueryDataSourceOther(string value, HashObject queryParams)
            : base(value, queryParams) {
            this.queryParams = queryParams;
        }
        /// <summary>
        /// The server-paged variant ignores any totals table.
        /// </summary>
        protected override DataTable DoExQuery(DbHelper dbHelper) {
            DataTable[] ds = OperationReportProc.P_JXC_RejectNoticeQuery(dbHelper, queryParams);
            // A second table is dropped here, so this source never fills doSumTable.
            return ds[0];
        }
    }
    #endregion
}
