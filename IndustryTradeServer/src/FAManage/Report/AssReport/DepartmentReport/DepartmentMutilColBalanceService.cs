/*
 * Customises the assisted-report base for a multi-column department balance. Query setup copies
 * the selected id into the department key, and the data web method hands the request to the base's
 * multi-column builder.
 */
using IndustryTradeServer.FAManage.BusinessManage;
using IndustryTradeServer.FAManage.Common;

using Galbenia.Web.Ajax;
using Galbenia.Web.Script;
using ServerCommonLibrary.Common;
using IndustryTradeServer.FAManage.DAL.Report;
using System.Data.SqlClient;
using System.Data;

using ServerCommonLibrary;
namespace IndustryTradeServer.FAManage.Report.AssReport.DepartmentReport
{
    /// <summary>
    /// 多账簿部门余额表
    /// </summary>
    public class DepartmentMutilColBalanceService : AssReportParentService
    {
        public override void Initialize()
        {
            base.Initialize();
        }

        protected override void SetQueryParams()
        {
            // The base runs first, so the copy reads is_Xtypeid after base setup and overwrites
            // any is_DtypeId the base set.
            base.SetQueryParams();
            PageParams["is_DtypeId"] = PageParams["is_Xtypeid"];
        }

        [WebMethod, NeedSyncProxy]
        public override DataTable GetDataSource(IHashObject param)
        {
            return GeneralMutilColDataSource(param);
        }
    }
}
