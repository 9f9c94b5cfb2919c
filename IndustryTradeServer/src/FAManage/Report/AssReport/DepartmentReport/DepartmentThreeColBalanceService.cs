/*
 * Serves the three-column balance report: the is_Xtypeid page value is copied into is_DtypeId
 * after the inherited query setup, and the web-callable GetDataSource hands the request parameters
 * to the inherited GeneralThreeColDataSource.
 */
using System.Data;
using Galbenia.Web.Ajax;
using Galbenia.Web.Script;
using IndustryTradeServer.FAManage.Report;
using IndustryTradeServer.FAManage.DAL.Report;

namespace IndustryTradeServer.FAManage.Report.AssReport.DepartmentReport
{
    public class DepartmentThreeColBalanceService : AssReportParentService
    {
        public override void Initialize()
        {
            base.Initialize();
        }

        protected override void SetQueryParams()
        {
            base.SetQueryParams();
            PageParams["is_DtypeId"] = PageParams["is_Xtypeid"];
        }

        [WebMethod, NeedSyncProxy]
        public override DataTable GetDataSource(IHashObject param)
        {
            return  GeneralThreeColDataSource(param);
        }
    }
}
