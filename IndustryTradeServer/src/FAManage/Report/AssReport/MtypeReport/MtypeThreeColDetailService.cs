/*
 * Builds the three-column detail ledger for suppliers on AssReportParentService. It maps the
 * generic Xtypeid to MtypeId and appends M to the account type before the data is fetched.
 */
using Galbenia.Web.Ajax;
using System.Data;
using IndustryTradeServer.FAManage.DAL.Report;
using Galbenia.Web.Script;
using ServerCommonLibrary.Common;
using Galbenia.XiWa.Script;
namespace IndustryTradeServer.FAManage.Report.AssReport.MtypeReport
{
    /// <summary>
    /// 核算_供应商_往来款_三栏明细账
    /// </summary>
    public class MtypeThreeColDetailService : AssReportParentService
    {
        public override void Initialize()
        {
            base.Initialize();
        }

        protected override void SetQueryParams()
        {
            base.SetQueryParams();
            PageParams["is_MtypeId"] = PageParams["is_Xtypeid"];
            // Appends "M" to the base value, e.g. "A" becomes "AM"; a null value throws on
            // ToString.
            PageParams["is_AccountType"] = PageParams["is_AccountType"].ToString() + "M";
        }
        [NeedSyncProxy, WebMethod]
        public override DataTable GetDataSource(IHashObject param)
        {
            // Takes its rows from the base three-column helper with the hash it receives.
            return GeneralThreeColDetailDataSource(param);
        }
    }
}
