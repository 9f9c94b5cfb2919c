/*
 * Serves the customer by first-level account balance report. After the parent builds the query
 * parameters, the selected item ID is copied into the customer key. The page's data request is
 * answered by AssReportDAL.ReportCustomerAtypeList.
 */
using System.Data;
using Galbenia.Web.Ajax;
using Galbenia.Web.Script;
using IndustryTradeServer.FAManage.DAL.Report;
using ServerCommonLibrary.Common;

namespace IndustryTradeServer.FAManage.Report.AssReport.CustomerReport
{
    /// <summary>
    /// 客户与一级科目余额表。
    /// </summary>
    public class CustomerAtypeBalanceService : AssReportParentService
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
            base.SetQueryParams();
            // This runs after the base call, so it reads whatever is_Xtypeid the parent left. It
            // overwrites any is_BtypeId already present.
            PageParams["is_BtypeId"] = PageParams["is_Xtypeid"];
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
            return AssReportDAL.ReportCustomerAtypeList(param);
        }

        #endregion
    }
}
