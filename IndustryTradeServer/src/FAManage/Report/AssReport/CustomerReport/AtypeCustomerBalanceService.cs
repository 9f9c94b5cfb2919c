/*
 * Serves the first-level account by customer balance report. Initialize and SetQueryParams keep
 * the parent's behaviour unchanged. The page's data request goes to
 * AssReportDAL.ReportAtypeCustomerAccount with the parameter hash passed through as received.
 */
using System.Data;
using Galbenia.Web.Ajax;
using Galbenia.Web.Script;
using IndustryTradeServer.FAManage.DAL.Report;
using ServerCommonLibrary.Common;

namespace IndustryTradeServer.FAManage.Report.AssReport.CustomerReport
{
    /// <summary>
    /// 一级科目与客户余额表。
    /// </summary>
    public class AtypeCustomerBalanceService : AssReportParentService
    {
        #region 事件处理

        /// <summary>
        /// 初始化。
        /// </summary>
        public override void Initialize()
        {
            base.Initialize();
        }

        /// <summary>
        /// 设置查询的参数。
        /// </summary>
        protected override void SetQueryParams()
        {
            // Overridden only to call the base, so the query parameters are exactly those the
            // parent sets.
            base.SetQueryParams();
        }

        #endregion

        #region JS可调用的方法

        /// <summary>
        /// 获取数据源。
        /// </summary>
        /// <param name="param">参数。</param>
        /// <returns>数据集。</returns>
        [WebMethod, NeedSyncProxy]
        public override DataTable GetDataSource(IHashObject param)
        {
            return AssReportDAL.ReportAtypeCustomerAccount(param);
        }

        #endregion
    }
}
