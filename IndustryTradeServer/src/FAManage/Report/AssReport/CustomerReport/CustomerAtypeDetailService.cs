/*
 * Builds the customer balance table for an account on AssReportParentService. Before the DAL call
 * it maps the generic Xtypeid parameter to BtypeId and appends M to the account type.
 */
using Galbenia.Web.Ajax;
using System.Data;
using IndustryTradeServer.FAManage.DAL.Report;
using Galbenia.Web.Script;
using ServerCommonLibrary.Common;
using Galbenia.XiWa.Script;
namespace IndustryTradeServer.FAManage.Report.AssReport.CustomerReport
{
    /// <summary>
    /// 会计科目所属的客户发生额余额表
    /// </summary>
    public class CustomerAtypeDetailService : AssReportParentService
    {
        public override void Initialize()
        {
            base.Initialize();
        }

        protected override void SetQueryParams()
        {
            base.SetQueryParams();
            PageParams["is_BtypeId"] = PageParams["is_Xtypeid"];
            // Appends "M" to the text the base left, e.g. "A" becomes "AM"; a null value throws
            // when ToString is called.
            PageParams["is_AccountType"] = PageParams["is_AccountType"].ToString() + "M";
        }

        [WebMethod, NeedSyncProxy]
        public override DataTable GetDataSource(IHashObject param)
        {
            // Passes the parameter hash unchanged to ReportCustomerAtypeDetail.
            return AssReportDAL.ReportCustomerAtypeDetail(param);
        }
    }
}
