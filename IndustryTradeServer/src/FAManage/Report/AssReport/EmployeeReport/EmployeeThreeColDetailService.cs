/*
 * Employee three-column detail ledger. The service maps the generic filter onto is_EtypeId, adds
 * an "M" suffix to is_AccountType, and builds its rows with the parent's general three-column
 * detail source.
 */
using System.Transactions;

using Galbenia.Web.Ajax;
using Galbenia.Web.Script;
using ServerCommonLibrary.Common;

namespace IndustryTradeServer.FAManage.Report.AssReport.EmployeeReport
{
    /// <summary>
    /// 三栏式内容服务
    /// </summary>
    public class EmployeeThreeColDetailService : AssReportParentService
    {
        /// <summary>
        /// 初始化服务
        /// </summary>
        public override void Initialize()
        {
            base.Initialize();
        }

        protected override void SetQueryParams()
        {
            base.SetQueryParams();
            // Unlike the customer reports, the generic filter value goes into the employee key
            // is_EtypeId.
            PageParams["is_EtypeId"] = PageParams["is_Xtypeid"];
            // Turns account type X into "XM". The entry must be present and non-null, because
            // ToString is called on it.
            PageParams["is_AccountType"] = PageParams["is_AccountType"].ToString()+"M";
        }

        [NeedSyncProxy]
        [WebMethod]
        public override System.Data.DataTable GetDataSource(IHashObject param)
        {
            // Uses the shared detail builder from AssReportParentService, not an employee-specific
            // DAL call.
            return GeneralThreeColDetailDataSource(param);
        }
    }
}
