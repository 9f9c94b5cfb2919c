/*
 * Serves the multi-column balance report: query setup copies the is_Xtypeid page value into
 * is_BtypeId, and GetDataSource passes the request parameters to the inherited
 * GeneralMutilColDataSource.
 */
using System.Data;
using Galbenia.Web.Ajax;
using Galbenia.Web.Script;
using IndustryTradeServer.FAManage.DAL.Report;

namespace IndustryTradeServer.FAManage.Report.AssReport.VendorReport
{
    public class VendorMutilColBalanceService : AssReportParentService
    {
        public override void Initialize()
        {
            base.Initialize();
        }

        protected override void SetQueryParams()
        {
            base.SetQueryParams();
            PageParams["is_BtypeId"] = PageParams["is_Xtypeid"];
        }

        [WebMethod, NeedSyncProxy]
        public override DataTable GetDataSource(IHashObject param)
        {
            return GeneralMutilColDataSource(param);
        }
    }

}
