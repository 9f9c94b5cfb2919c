/*
 * Serves an account's supplier balance report. Setup and query parameters come unchanged from
 * AssReportParentService, and the data comes from one DAL call.
 */
using Galbenia.Web.Ajax;
using Galbenia.Web.Script;
using IndustryTradeServer.FAManage.Common;
using IndustryTradeServer.FAManage.DAL.Report;
using ServerCommonLibrary.Common;
using System.Data;

namespace IndustryTradeServer.FAManage.Report.AssReport.VendorReport
{
    #region AtypeVendorBalanceService
    public class AtypeVendorBalanceService : AssReportParentService
    {
        public override void Initialize()
        {
            base.Initialize();
        }

        protected override void SetQueryParams()
        {
            base.SetQueryParams();
        }
        [NeedSyncProxy]
        [WebMethod]
        public override DataTable GetDataSource(IHashObject param)
        {
            // The whole parameter hash goes to ReportAtypeSupplierAccount with no local checks or
            // added columns.
            return AssReportDAL.ReportAtypeSupplierAccount(param);
        }
    }
    #endregion
}
