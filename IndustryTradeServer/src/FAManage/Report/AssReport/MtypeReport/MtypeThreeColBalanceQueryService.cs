/*
 * Configures the three-column balance query for current-account subjects: it supplies the book
 * name "MSL" and reports a missing auxiliary-item subject by throwing.
 */
using System;
using IndustryTradeServer.FAManage.Common;

namespace IndustryTradeServer.FAManage.Report.AssReport.MtypeReport
{
    /// <summary>
    /// 往来科目三栏式余额表查询
    /// </summary>
    public class MtypeThreeColBalanceQueryService : AssReportQueryParentService
    {
        /// <summary>
        /// 初始化
        /// </summary>
        public override void Initialize()
        {
            base.Initialize();
        }

        protected override string GetBookName()
        {
            return "MSL";
        }

        protected override void AlertNotHasAss()
        {
            // Throwing ends the request with a message saying that no accounting subject has
            // auxiliary items.
            throw new Exception("系统没有核算项目的会计科目。");
        }
    }
}
