/*
 * Customises the shared assisted-report query service for employee balances. The book-name
 * override returns the fixed code EXK. The missing-ledger hook throws an exception whose message
 * says no accounting subject tracks employees.
 */
using System;
using IndustryTradeServer.FAManage.Report.AssReport.DepartmentReport;

using Galbenia.Web.Ajax;
using Galbenia.Web.Script;


using System.Data.SqlClient;
using IndustryTradeServer.FAManage.Common;
using ServerCommonLibrary;
namespace IndustryTradeServer.FAManage.Report.AssReport.EmployeeReport
{
    /// <summary>
    /// 职员科目余额表
    /// </summary>
    public class EmployeeAtypeBalanceQueryService : AssReportQueryParentService
    {
        public override void Initialize()
        {
            base.Initialize();
        }

        protected override string GetBookName()
        {
            return "EXK";
        }

        protected override void AlertNotHasAss()
        {
            throw new Exception("系统没有核算职员的会计科目。");
        }
    }
}
