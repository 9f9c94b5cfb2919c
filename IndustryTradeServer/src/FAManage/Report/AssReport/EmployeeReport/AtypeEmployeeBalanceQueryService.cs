/*
 * Query condition page for employee account balances. It gives the base class the book name "EKX",
 * and when the base reports that no such account exists it throws an exception saying that no
 * account tracks employees.
 */
namespace IndustryTradeServer.FAManage.Report.AssReport.EmployeeReport
{
    using Galbenia.Web.Ajax;
    using System;

    public class AtypeEmployeeBalanceQueryService : AssReportQueryParentService
    {
        public override void Initialize()
        {
            base.Initialize();
        }

        protected override string GetBookName()
        {
            return "EKX";
        }

        protected override void AlertNotHasAss()
        {
            throw new Exception("系统没有核算职员的会计科目。");
        }
    }
}
