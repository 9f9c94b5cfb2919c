/*
 * Query page for the project (Mtype) balance by account. The service supplies the book code "MXK"
 * and throws an error when no account carries project accounting.
 */
using System;

using Galbenia.Web.Ajax;
using Galbenia.Web.Script;

namespace IndustryTradeServer.FAManage.Report.AssReport.MtypeReport
{
    public class MtypeAtypeBalanceQueryService : AssReportQueryParentService
    {
        public override void Initialize()
        {
            base.Initialize();
        }

        protected override string GetBookName()
        {
            return "MXK";
        }

        protected override void AlertNotHasAss()
        {
            // The exception text tells the user that no account is set up for project accounting.
            throw new Exception("系统没有核算项目的会计科目。");
        }
    }
}
