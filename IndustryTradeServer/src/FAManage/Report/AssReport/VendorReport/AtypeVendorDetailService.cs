/*
 * Vendor detail ledger report built on the AssReportParentService flow. During query setup it
 * appends 'M' to is_AccountType, and its rows come from
 * AssReportDAL.ReportAtypeSupplierAccountDetail.
 */
using Galbenia.Web.Ajax;
using Galbenia.Web.Script;
using CommonServer.Report;
using System.Data;
using ServerCommonLibrary.Common;
using IndustryTradeServer.FAManage.DAL.Report;

namespace IndustryTradeServer.FAManage.Report.AssReport.VendorReport
{
    public class AtypeVendorDetailService : AssReportParentService
    {
        public override void Initialize()
        {
            base.Initialize();
        }

        protected override void SetQueryParams()
        {
            base.SetQueryParams();
            // Appends on every call: a stored value of 'X' becomes 'XM'. The base call runs first,
            // so the suffix goes onto the value the base setup left there.
            PageParams["is_AccountType"] = PageParams["is_AccountType"].ToString() + "M";
        }

        [WebMethod,NeedSyncProxy]
        public override DataTable GetDataSource(IHashObject param)
        {
            return AssReportDAL.ReportAtypeSupplierAccountDetail(param);
        }
    }
}
