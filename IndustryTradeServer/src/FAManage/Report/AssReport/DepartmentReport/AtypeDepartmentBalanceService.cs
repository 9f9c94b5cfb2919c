/*
 * Department balance report for accounts. After the base query parameters are set, it copies the
 * generic selected item id into the account id key and builds its data with the base class's
 * general auxiliary balance query.
 */
namespace IndustryTradeServer.FAManage.Report.AssReport.DepartmentReport
{
    using Galbenia.Web;
    using Galbenia.Web.Ajax;
    using Galbenia.Web.Script;
    using System.Data;
    using System.Runtime.CompilerServices;

    public class AtypeDepartmentBalanceService : AssReportParentService
    {
        public override void Initialize()
        {
            base.Initialize();
        }

        protected override void SetQueryParams()
        {
            base.SetQueryParams();
            // The base setup runs first, then the value under is_Xtypeid is copied into
            // is_AtypeId.
            base.PageParams["is_AtypeId"] = base.PageParams["is_Xtypeid"];
        }

        [NeedSyncProxy, WebMethod]
        public override DataTable GetDataSource(IHashObject param)
        {
            return base.GeneralAssBalanceDataSource(param);
        }
    }
}
