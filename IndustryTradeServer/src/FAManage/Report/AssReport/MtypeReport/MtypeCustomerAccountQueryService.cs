/*
 * Sets up the customer account balance report without adding any behaviour of its own. Initialize
 * only forwards to MtypeAccountQueryParentService.
 */
using Galbenia.Web.Ajax;
using IndustryTradeServer.FAManage.Common;
using ServerCommonLibrary.Common;

namespace IndustryTradeServer.FAManage.Report.AssReport.MtypeReport
{
    /// <summary>
    /// 往来科目余额表
    /// </summary>
    public class MtypeCustomerAccountQueryService : MtypeAccountQueryParentService
    {
        #region 报表初始化
        /// <summary>
        /// 初始化数据
        /// </summary>
        public override void Initialize()
        {
            base.Initialize();
        }

        #endregion
    }
}
