/*
 * Adapts the inherited query-condition page: GetBookName supplies the fixed book name MKX, and
 * AlertNotHasAss throws an Exception saying the system has no accounting subjects set up for item
 * accounting.
 */
using System;
using Galbenia.Web.Ajax;
using Galbenia.Web.Script;
using ServerCommonLibrary.Common;
using IndustryTradeServer.FAManage.Report;

namespace IndustryTradeServer.FAManage.Report.AssReport.MtypeReport
{
    public class AtypeMtypeBalanceQueryService : AssReportQueryParentService
    {
        public override void Initialize()
        {
            base.Initialize();
        }

        protected override string GetBookName()
        {
            return "MKX";
        }

        protected override void AlertNotHasAss()
        {
            throw new Exception("系统没有核算项目的会计科目。");
        }

    }
}
