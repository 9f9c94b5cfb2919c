/*
 * Serves the employee balance report by account on the shared AssReportParentService flow. It only
 * maps the selected id into the account parameter and returns the common
 * GeneralAssBalanceDataSource result.
 */
using System.Data;

using Galbenia.Web.Ajax;
using Galbenia.Web.Script;

using ServerCommonLibrary;
using ServerCommonLibrary.Common;

using IndustryTradeServer.FAManage.DAL.Report;

namespace IndustryTradeServer.FAManage.Report.AssReport.EmployeeReport
{
    /// <summary>
    /// 按科目查员工余额表
    /// </summary>
    public class AtypeEmployeeBalanceService : AssReportParentService
    {
        public override void Initialize()
        {
            base.Initialize();
        }

        /// <summary>
        /// 设置查询参数。
        /// </summary>
        protected override void SetQueryParams()
        {
            base.SetQueryParams();
            // This runs after base.SetQueryParams(), so whatever is_Xtypeid holds at that point is
            // copied into is_AtypeId.
            PageParams["is_AtypeId"] = PageParams["is_Xtypeid"];
        }

        /// <summary>
        /// 获取员工按科目余额表数据源。
        /// 获取员工按科目余额表数据源
        /// </summary>
        [WebMethod(true)]
        [NeedSyncProxy]
        public override DataTable GetDataSource(IHashObject param)
        {
            return GeneralAssBalanceDataSource(param);
        }

    }
}
