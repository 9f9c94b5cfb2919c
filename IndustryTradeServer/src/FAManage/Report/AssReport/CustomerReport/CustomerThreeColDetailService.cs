/*
 * Customer three-column detail ledger. The service copies the generic filter into is_BtypeId, adds
 * an "M" suffix to is_AccountType, and loads its rows from the customer detail DAL query.
 */
using Galbenia.Web.Ajax;
using Galbenia.Web.Script;

using IndustryTradeServer.FAManage.DAL.Report;
using ServerCommonLibrary.Common;


namespace IndustryTradeServer.FAManage.Report.AssReport.CustomerReport
{
    /// <summary>
    /// 客户核算3栏账服务
    /// </summary>
    public class CustomerThreeColDetailService : AssReportParentService
    {
        public override void Initialize()
        {
            base.Initialize();
        }

        protected override void SetQueryParams()
        {
            base.SetQueryParams();
            // The customer filter takes the generic is_Xtypeid value after the base defaults are
            // set.
            PageParams["is_BtypeId"] = PageParams["is_Xtypeid"];
            // Appends "M" to the account type the base left, so a value X becomes "XM". The entry
            // must exist and be non-null for ToString to succeed.
            PageParams["is_AccountType"] = PageParams["is_AccountType"].ToString()+"M";
        }

        [NeedSyncProxy]
        [WebMethod]
        public override System.Data.DataTable GetDataSource(IHashObject param)
        {
            // Returns the DAL's three-column detail rows for param unchanged.
            return AssReportDAL.ReportClientThreeColumnAccountDetail(param);
        }
    }
}
