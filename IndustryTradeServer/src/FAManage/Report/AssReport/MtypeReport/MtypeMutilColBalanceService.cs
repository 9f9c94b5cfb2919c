/*
 * Multi-column balance report for M-type accounting. After the base parameters are set, the chosen
 * is_Xtypeid is copied to is_MtypeId. GetDataSource then hands the request to the base class's
 * shared GeneralMutilColDataSource builder.
 */
using System.Data;
using Galbenia.Web.Ajax;
using Galbenia.Web.Script;
using ServerCommonLibrary;
using Galbenia.XiWa.Script;
using ServerCommonLibrary.Common;
using ServerCommonLibrary.Proc;
using IndustryTradeServer.FAManage.Common;

namespace IndustryTradeServer.FAManage.Report.AssReport.MtypeReport

{
    public class MtypeMutilColBalanceService : AssReportParentService
    {
        public override void Initialize()
        {
            base.Initialize();
        }

        protected override void SetQueryParams()
        {
            base.SetQueryParams();
            PageParams["is_MtypeId"] = PageParams["is_Xtypeid"];
        }

        [WebMethod, NeedSyncProxy]
        public override DataTable GetDataSource(IHashObject param)
        {
            return GeneralMutilColDataSource(param);
        }
    }
}
