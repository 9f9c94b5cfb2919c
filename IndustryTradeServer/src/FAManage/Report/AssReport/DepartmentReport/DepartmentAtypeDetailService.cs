/*
 * Department detail report service that reuses its base class's shared ledger-detail query and
 * only adapts the page parameters first. SetQueryParams runs the base version before rewriting two
 * keys, and GetDataSource hands the request straight to GeneralAssDetailDataSource.
 */
using System.Data;
using Galbenia.Web.Ajax;
using Galbenia.Web.Script;
using ServerCommonLibrary;
using Galbenia.XiWa.Script;
using ServerCommonLibrary.Common;
using ServerCommonLibrary.Common;
using ServerCommonLibrary.Proc;
using IndustryTradeServer.FAManage.Common;

namespace IndustryTradeServer.FAManage.Report.AssReport.DepartmentReport
{
    public class DepartmentAtypeDetailService : AssReportParentService
    {
        public override void Initialize()
        {
            base.Initialize();
        }

        protected override void SetQueryParams()
        {
            base.SetQueryParams();
            // Copies the generic is_Xtypeid selection under the is_DtypeId key.
            PageParams["is_DtypeId"] = PageParams["is_Xtypeid"];
            // Appends M to the account type after the base parameters are set, so a value of 1 is
            // passed on as 1M.
            PageParams["is_AccountType"] = PageParams["is_AccountType"].ToString() + "M";
        }

        [NeedSyncProxy,WebMethod]
        public override DataTable GetDataSource(IHashObject param)
        {
            return GeneralAssDetailDataSource(param);
        }

    }
}
