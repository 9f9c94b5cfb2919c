/*
 * Serves the vendor detail ledger report on the AssReportParentService flow. SetQueryParams maps
 * the selected id into is_BtypeId and tags the account type, and GetDataSource passes its argument
 * straight to AssReportDAL.
 */
using System.Data;

using Galbenia.Web.Ajax;
using Galbenia.Web.Script;

using ServerCommonLibrary;
using ServerCommonLibrary.Common;

using IndustryTradeServer.FAManage.DAL.Report;

namespace IndustryTradeServer.FAManage.Report.AssReport.VendorReport
{
    /// <summary>
    /// 供应商明细账
    /// </summary>
    public class VendorThreeColDetailService : AssReportParentService
    {
        public override void Initialize()
        {
            base.Initialize();
        }

        /// <summary>
        /// 设置查询参数。
        /// </summary>
        protected override void SetQueryParams()
        {
            base.SetQueryParams();
            PageParams["is_BtypeId"] = PageParams["is_Xtypeid"];
            // Each call appends one "M", so "X" becomes "XM", and a second call on the same
            // PageParams would give "XMM".
            PageParams["is_AccountType"] = PageParams["is_AccountType"].ToString() + "M";
        }

        /// <summary>
        /// 获取明细账报表数据源。
        /// 获取明细账报表数据源
        /// </summary>
        [WebMethod(true)]
        [NeedSyncProxy]
        public override DataTable GetDataSource(IHashObject param)
        {
            return AssReportDAL.ReportSupplierThreeColumnAccountDetail(param);
        }
    }
}
