/*
 * Page service for the project-by-department analysis report whose only member is an Initialize
 * override that calls the MtypeAccountQueryParentService base.
 */
using Galbenia.Web.Ajax;
using Galbenia.Web.Script;
namespace IndustryTradeServer.FAManage.Report.AssReport.MtypeReport
{
    /// <summary>
    /// 项目部门分析表
    /// </summary>
    public class MtypeDepartmentAccountQueryService : MtypeAccountQueryParentService
    {
        /// <summary>
        /// 初始化
        /// </summary>
        public override void Initialize()
        {
            base.Initialize();
        }
    }
}
