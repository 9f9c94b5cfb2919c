/*
 * Department three-column balance query service built on the shared ledger query base class. It
 * reports the fixed book name "DSL", and when no department-accounted subject exists it throws an
 * exception saying the system has none.
 */
using System;
using Galbenia.Web.Ajax;
using Galbenia.Web.Script;
using ServerCommonLibrary;
using Galbenia.XiWa.Script;
using ServerCommonLibrary.Common;
using ServerCommonLibrary.Common;
using ServerCommonLibrary.Proc;
using IndustryTradeServer.FAManage.Common;

namespace IndustryTradeServer.FAManage.Report.AssReport.DepartmentReport
{
    public class DepartmentThreeColBalanceQueryService : AssReportQueryParentService
    {
        public override void Initialize()
        {
            base.Initialize();
        }

        protected override string GetBookName()
        {
            return "DSL";
        }

        protected override void AlertNotHasAss()
        {
            throw new Exception("系统没有核算部门的会计科目。");
        }
    }
}
