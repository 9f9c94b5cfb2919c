/*
 * Serves the employee loan collection detail report. The service hands the connection string and
 * query parameters to EmployeeBorrowMoneyDetailDataSoutce, which runs P_Xiwa_EmployeeLoanDetail
 * and keeps an optional totals table. For server paging it uses
 * EmployeeBorrowMoneyDetailDataSoutceOther, which keeps only the row table. CheckPreview passes a
 * function number and a detail number to CommonFunc.GetDetailLimit and returns its answer.
 */
using System;
using Galbenia.Web.Ajax;
using CommonServer.Report;
using ServerCommonLibrary.Common;
using ServerCommonLibrary.Proc;
using System.Data;
using Galbenia.Web.Script;
using Galbenia.XiWa.Script;

namespace IndustryTradeServer.CAManage.Report
{
    /// <summary>
    /// 员工欠款收取明细报表
    /// </summary>
    public class EmployeeBorrowMoneyDetailService : DetailReportParentService
    {
        public override void Initialize()
        {
            base.Initialize();
        }

        #region GetGridData & GetGridDataTotal
        public override BaseReportPagerSource GetGridData(HashObject queryParams)
        {
            return new EmployeeBorrowMoneyDetailDataSoutce(AppUtils.ConnectionString, queryParams);
        }

        public override BaseReportPagerSourceOther GetGridDataByServerPager(HashObject queryParams)
        {
            return new EmployeeBorrowMoneyDetailDataSoutceOther(AppUtils.ConnectionString, queryParams);

        }
        #endregion

        /// <summary>
        /// 检查功能限制
        /// </summary>
        /// <param name="functionno">功能编码</param>
        /// <param name="detailno">明细编码</param>
        /// <returns>返回，是否禁用</returns>
        public Boolean CheckPreview(int functionno, int detailno)
        {
            // The result comes straight from CommonFunc.GetDetailLimit, with no check or caching
            // in this class.
            return CommonFunc.GetDetailLimit(functionno, detailno);
        }
    }

    /// <summary>
    /// 员工欠款收取明细报表数据逻辑
    /// </summary>
    [Serializable]
    public class EmployeeBorrowMoneyDetailDataSoutce : BaseReportPagerSource
    {
        public EmployeeBorrowMoneyDetailDataSoutce(string value, HashObject queryParams)
            : base(value, queryParams)
        {
            this.queryParams = queryParams;
        }

        protected override DataTable DoQuery(DbHelper dbHelper)
        {
            // Rows are at index 0. doSumTable is set only when the array holds a second table;
            // otherwise it is left untouched.
            DataTable[] sumTableAndDataTable = OperationReportProc.P_Xiwa_EmployeeLoanDetail(dbHelper, this.queryParams);
            //如果有汇总数据
            if (sumTableAndDataTable.Length > 1)
                doSumTable = sumTableAndDataTable[1];
            return sumTableAndDataTable[0];
        }
    }

    /// <summary>
    /// 员工欠款收取明细报表数据逻辑(另一)
    /// </summary>
    [Serializable]
    public class EmployeeBorrowMoneyDetailDataSoutceOther : BaseReportPagerSourceOther
    {
        public EmployeeBorrowMoneyDetailDataSoutceOther(string value, HashObject queryParams)
            : base(value, queryParams)
        {
            this.queryParams = queryParams;
        }

        protected override DataTable DoExQuery(DbHelper dbHelper)
        {
            // Any totals table is ignored on the server-paged path.
            DataTable[] sumTableAndDataTable = OperationReportProc.P_Xiwa_EmployeeLoanDetail(dbHelper, this.queryParams);

            return sumTableAndDataTable[0];
        }
    }
}
