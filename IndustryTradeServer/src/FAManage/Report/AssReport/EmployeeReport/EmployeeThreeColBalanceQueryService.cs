/*
 * Configures the employee three-column balance query on the shared auxiliary-report base. It
 * supplies only the book code "ESL" and the exception raised when no account tracks employees.
 */
using System;
using IndustryTradeServer.FAManage.Common;
using ServerCommonLibrary.Common;

namespace IndustryTradeServer.FAManage.Report.AssReport.EmployeeReport
{
    /// <summary>
    /// 三栏余额查询
    /// </summary>
    public class EmployeeThreeColBalanceQueryService : AssReportQueryParentService
    {

        #region 报表初始化

        /// <summary>
        /// 初始化
        /// </summary>
        public override void Initialize()
        {
            base.Initialize();
        }
        #endregion 

        #region 其他

        protected override string GetBookName()
        {
            return "ESL";
        }

        protected override void AlertNotHasAss()
        {
            // Throwing here stops the caller's flow with this message instead of returning a
            // result.
            throw new Exception("系统没有核算职员的会计科目。");
        }
        #endregion
    }
}
