/*
 * Configures the department balance query on AssReportQueryParentService. It supplies the fixed
 * book name DKX and throws an exception with a message when the system has no department-accounted
 * account.
 */
using System;
using Galbenia.Web.Ajax;
using Galbenia.Web.Script;
using Galbenia.XiWa.Script;
using ServerCommonLibrary.Common;
using IndustryTradeServer.FAManage.DAL.Report;

namespace IndustryTradeServer.FAManage.Report.AssReport.DepartmentReport
{
    public class AtypeDepartmentBalanceQueryService : AssReportQueryParentService
    {
        public override void Initialize()
        {
            base.Initialize();
        }

        protected override string GetBookName()
        {
            return "DKX";
        }

        protected override void AlertNotHasAss()
        {
            throw new Exception("系统没有核算部门的会计科目。");
        }
    }
}
