/*
 * Serves the three-column detail report: query setup copies is_Xtypeid into is_DtypeId and appends
 * M to is_AccountType, and GetDataSource delegates to the inherited
 * GeneralThreeColDetailDataSource.
 */
using System.Data;
using Galbenia.Web.Ajax;
using Galbenia.Web.Script;
using IndustryTradeServer.FAManage.DAL.Report;

namespace IndustryTradeServer.FAManage.Report.AssReport.DepartmentReport
{
    public class DepartmentThreeColDetailService : AssReportParentService
    {
        public override void Initialize()
        {
            base.Initialize();
        }

        protected override void SetQueryParams()
        {
            base.SetQueryParams();
            PageParams["is_DtypeId"] = PageParams["is_Xtypeid"];
            // The suffix is added to the text form of the current value, so for example a value of
            // 1 becomes 1M.
            PageParams["is_AccountType"] = PageParams["is_AccountType"].ToString()+"M";
        }

        [WebMethod, NeedSyncProxy]
        public override DataTable GetDataSource(IHashObject param)
        {
            return GeneralThreeColDetailDataSource(param);
        }
    }
}
