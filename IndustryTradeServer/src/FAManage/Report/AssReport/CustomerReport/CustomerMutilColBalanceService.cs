/*
 * Customer multi-column balance report. The service copies the generic is_Xtypeid filter into
 * is_BtypeId and builds its data with the parent's general multi-column source.
 */
using Galbenia.Web.Script;
using Galbenia.Web.Ajax;

using IndustryTradeServer.FAManage.DAL.Report;

using ServerCommonLibrary.Common;

namespace IndustryTradeServer.FAManage.Report.AssReport.CustomerReport
{
    public class CustomerMutilColBalanceService : AssReportParentService
    {
        public override void Initialize()
        {
            base.Initialize();
        }

        protected override void SetQueryParams()
        {
            base.SetQueryParams();
            // Runs after the base parameters exist; the customer filter reuses whatever value
            // is_Xtypeid already holds.
            PageParams["is_BtypeId"] = PageParams["is_Xtypeid"];
        }

        [NeedSyncProxy]
        [WebMethod]
        public override System.Data.DataTable GetDataSource(IHashObject param)
        {
            // Uses the shared multi-column builder instead of a customer-specific DAL query.
            return GeneralMutilColDataSource(param);
        }
    }
}
