/*
 * Query page service that plugs the book name "SXK" into the shared auxiliary report query base.
 * Its AlertNotHasAss override throws an exception with a fixed message.
 */
namespace IndustryTradeServer.FAManage.Report.AssReport.VendorReport
{
    public class VendorAtypeBalanceQueryService : AssReportQueryParentService
    {
        public override void Initialize()
        {
            base.Initialize();
        }

        protected override string GetBookName()
        {
            return "SXK";
        }

        /// <summary>
        /// 核算链接不存在执行内容
        /// </summary>
        protected override void AlertNotHasAss()
        {
            throw new System.Exception("系统没有核算供应商的会计科目。");
        }
    }
}
