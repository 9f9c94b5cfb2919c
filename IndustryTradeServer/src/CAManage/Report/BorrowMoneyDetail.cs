/*
 * Serves the loan detail report. The service hands its query parameters to two paged data sources,
 * one for the debit side and one for the credit side. Both sources run the same
 * P_Xiwa_QueryLoanDetail procedure, one through DoQuery and the other through DoExQuery. CheckBill
 * is a web method that forwards a voucher type and a relation value to
 * CheckFunction.CheckBillRelation.
 */
using System;
using System.Data;
using Galbenia.Web.Ajax;
using Galbenia.Web.Script;
using Galbenia.XiWa.Script;
using ServerCommonLibrary.Common;
using CommonServer.Report;
using ServerCommonLibrary.Proc;




namespace IndustryTradeServer.CAManage.Report
{
    public class BorrowMoneyDetailService : DetailReportParentService
    {

        public override void Initialize()
        {
            base.Initialize();
        }
        protected override void SetQueryParams()
        {
            base.SetQueryParams();
            // Runs after the base defaults, so ShowPro is 0 for every query this service builds.
            queryParams["ShowPro"] = 0;
        }

        /// <summary>
        /// Client-side paging source; it wraps the connection string and the same queryParams
        /// object.
        /// </summary>
        public override BaseReportPagerSource GetGridData(HashObject queryParams)
        {
            return new BorrowMoneyDetailDataSource(AppUtils.ConnectionString, queryParams);
        }

        /// <summary>
        /// Server-side paging counterpart of GetGridData, built from the same parameters.
        /// </summary>
        public override BaseReportPagerSourceOther GetGridDataByServerPager(HashObject queryParams)
        {
            return new BorrowMoneyDetailDataSourceOther(AppUtils.ConnectionString, queryParams);
        }


        [WebMethod]
        [NeedSyncProxy]
        public bool CheckBill(int vchtype, int relation)
        {
            CheckFunction check = new CheckFunction();
            // Returns whatever CheckBillRelation reports for this voucher type and relation. A new
            // CheckFunction is created on each call.
            return check.CheckBillRelation(vchtype, relation);
        }
    }

    #region  借方数据集合
    [Serializable]
    public class BorrowMoneyDetailDataSource : BaseReportPagerSource
    {
        public BorrowMoneyDetailDataSource(string value, HashObject queryParams)
            : base(value, queryParams)
        {
            // Keeps the caller's HashObject so that DoQuery can cast it back when it calls the
            // procedure.
            this.queryParams = queryParams;
        }

        protected override DataTable DoQuery(DbHelper dbHelper)
        {
            // The cast requires queryParams to be a HashObject at run time, because the procedure
            // takes that concrete type.
            return OperationReportProc.P_Xiwa_QueryLoanDetail(dbHelper,(HashObject)this.queryParams);
        }
    }
    #endregion

    #region 贷方数据集合
    [Serializable]
    public class BorrowMoneyDetailDataSourceOther : BaseReportPagerSourceOther
    {
        public BorrowMoneyDetailDataSourceOther(string value, HashObject queryParams)
            : base(value, queryParams)
        {
            this.queryParams = queryParams;
        }

        protected override DataTable DoExQuery(DbHelper dbHelper)
        {
            // Same procedure and parameters as the debit source; only the base class and override
            // name differ.
            return OperationReportProc.P_Xiwa_QueryLoanDetail(dbHelper,(HashObject)this.queryParams);
        }
    }
    #endregion
}
