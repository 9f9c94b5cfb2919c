/*
 * Employee multi-column balance report. After the base query parameters are set, it copies
 * is_Xtypeid into is_EtypeId, and its rows come from the base class's general multi-column query.
 */
namespace IndustryTradeServer.FAManage.Report.AssReport.EmployeeReport
{
    using Galbenia.Web;
    using Galbenia.Web.Ajax;
    using Galbenia.Web.Script;
    using System.Data;
    using System.Runtime.CompilerServices;

    public class EmployeeMutilColBalanceService : AssReportParentService
    {
        public override void Initialize()
        {
            base.Initialize();
        }

        protected override void SetQueryParams()
        {
            base.SetQueryParams();
            base.PageParams["is_EtypeId"] = base.PageParams["is_Xtypeid"];
        }

        [WebMethod, NeedSyncProxy]
        public override DataTable GetDataSource(IHashObject param)
        {
            return base.GeneralMutilColDataSource(param);
        }
    }
}
