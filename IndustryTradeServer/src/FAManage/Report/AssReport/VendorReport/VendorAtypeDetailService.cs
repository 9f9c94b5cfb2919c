/*
 * Supplier account detail report. It maps the generic item id to is_BtypeId, appends "M" to the
 * account type parameter, and reads its rows from AssReportDAL's supplier account detail query
 * rather than from a base-class query.
 */
namespace IndustryTradeServer.FAManage.Report.AssReport.VendorReport
{
    using Galbenia.Web;
    using Galbenia.Web.Ajax;
    using Galbenia.Web.Script;
    using IndustryTradeServer.FAManage.DAL.Report;
    using System.Data;
    using System.Runtime.CompilerServices;

    public class VendorAtypeDetailService : AssReportParentService
    {
        public override void Initialize()
        {
            base.Initialize();
        }

        protected override void SetQueryParams()
        {
            base.SetQueryParams();
            base.PageParams["is_BtypeId"] = base.PageParams["is_Xtypeid"];
            // For example, an is_AccountType of "1" becomes "1M". A null value under that key
            // makes ToString throw.
            base.PageParams["is_AccountType"] = base.PageParams["is_AccountType"].ToString() + "M";
        }

        [NeedSyncProxy, WebMethod]
        public override DataTable GetDataSource(IHashObject param)
        {
            return AssReportDAL.ReportSupplierAtypeAccountDetail(param);
        }
    }
}
