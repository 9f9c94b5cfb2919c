/*
 * Customises the shared assisted-report query service for customer balances. The book-name
 * override returns the fixed code CXK. The missing-ledger hook throws an exception whose message
 * says no accounting subject tracks customers.
 */
using System;
using IndustryTradeServer.FAManage.Report.AssReport.CustomerReport;
using Galbenia.Web.Ajax;
using Galbenia.Web.Script;


using System.Data.SqlClient;
using IndustryTradeServer.FAManage.Common;
using ServerCommonLibrary;
namespace IndustryTradeServer.FAManage.Report.AssReport.CustomerReport
{
    /// <summary>
    /// 客户科目余额表
    /// </summary>
    public class CustomerAtypeBalanceQueryService : AssReportQueryParentService
    {
        public override void Initialize()
        {
            base.Initialize();
        }

        protected override string GetBookName()
        {
            return "CXK";
        }

        protected override void AlertNotHasAss()
        {
            throw new Exception("系统没有核算客户的会计科目。");
        }
    }
}
