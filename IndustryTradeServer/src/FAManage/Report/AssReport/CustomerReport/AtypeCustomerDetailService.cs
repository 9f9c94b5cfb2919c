/*
 * Serves the customer account detail report. It changes one query parameter after the inherited
 * setup and passes report queries straight to the data layer.
 */
using System.Data;
using Galbenia.Web.Ajax;
using Galbenia.Web.Script;
using IndustryTradeServer.FAManage.DAL.Report;
using ServerCommonLibrary;
using ServerCommonLibrary.Common;

namespace IndustryTradeServer.FAManage.Report.AssReport.CustomerReport
{
    public class AtypeCustomerDetailService : AssReportParentService
    {
        public override void Initialize()
        {
            base.Initialize();
        }

        protected override void SetQueryParams()
        {
            base.SetQueryParams();            
            // Runs after base.SetQueryParams so the key is already filled. The suffix is appended,
            // so a value X becomes XM.
            PageParams["is_AccountType"] = PageParams["is_AccountType"].ToString() + "M";
        }

        [WebMethod, NeedSyncProxy]
        public override DataTable GetDataSource(IHashObject param)
        {
            return AssReportDAL.ReportAtypeCustomerAccountDetail(param);
        }
    }
}
