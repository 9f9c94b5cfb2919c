/*
 * Query page for the employee multi-column balance report. It fills a second tree data source from
 * GetSonColAtype. It also gives the parent class the book name "EDL" and the exception to throw
 * when no account uses employee accounting.
 */
using System;
using ServerCommonLibrary.Common;
using Carpa;
using Galbenia.Web.Ajax;

namespace IndustryTradeServer.FAManage.Report.AssReport.EmployeeReport
{
    /// <summary>
    /// 职员多栏余额表查询。
    /// </summary>
    public class EmployeeMutilColBalanceQueryService : AssReportQueryParentService
    {
        #region 事件处理

        /// <summary>
        /// 初始化。
        /// </summary>
        public override void Initialize()
        {
            base.Initialize();
            // This runs after base.Initialize, so the parent's setup is complete before the extra
            // tree is loaded.
            Context["treedatasource2"] = GetSonColAtype();
        }

        #endregion

        #region 派生类使用的函数

        /// <summary>
        /// 获取账簿名称。
        /// </summary>
        /// <returns>账簿名称。</returns>
        protected override string GetBookName()
        {
            return "EDL";
        }

        /// <summary>
        /// 提示没有核算该核算项目的科目。
        /// </summary>
        protected override void AlertNotHasAss()
        {
            // Throws rather than returning, so the caller's flow stops with this message.
            throw new Exception("系统没有核算职员的会计科目。");
        }

        #endregion
    }
}
