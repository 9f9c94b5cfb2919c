/*
 * Query page service that plugs the book name "DXK" into the shared auxiliary report query base.
 * Its AlertNotHasAss override throws an exception with a fixed message.
 */
namespace IndustryTradeServer.FAManage.Report.AssReport.DepartmentReport
{
    public class DepartmentAtypeBalanceQueryService : AssReportQueryParentService
    {
        public override void Initialize()
        {
            base.Initialize();
        }

        protected override string GetBookName()
        {
            return "DXK";
        }

        /// <summary>
        /// 核算链接不存在执行内容
        /// </summary>
        protected override void AlertNotHasAss()
        {
            throw new System.Exception("系统没有核算部门的会计科目。");
        }
    }
}
