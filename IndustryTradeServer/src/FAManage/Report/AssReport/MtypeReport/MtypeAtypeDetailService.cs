/*
 * Serves the detail report: query setup copies is_Xtypeid into is_MtypeId and appends M to
 * is_AccountType, and GetDataSource delegates to the inherited GeneralAssDetailDataSource.
 */
using System.Data;
using Galbenia.Web.Ajax;
using Galbenia.Web.Script;
using IndustryTradeServer.FAManage.DAL.Report;

namespace IndustryTradeServer.FAManage.Report.AssReport.MtypeReport
{
    public class MtypeAtypeDetailService : AssReportParentService
    {
        public override void Initialize()
        {
            base.Initialize();
        }

        protected override void SetQueryParams()
        {
            base.SetQueryParams();
            PageParams["is_MtypeId"] = PageParams["is_Xtypeid"];
            // The suffix is applied to the text form of the current value, for example 2 becomes
            // 2M.
            PageParams["is_AccountType"] = PageParams["is_AccountType"].ToString() + "M";
        }

        [WebMethod, NeedSyncProxy]
        public override DataTable GetDataSource(IHashObject param)
        {
            return GeneralAssDetailDataSource(param);
        }
    }
}
