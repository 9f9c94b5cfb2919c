/*
 * Configures the auxiliary multi-column balance query. Beyond the base setup, it stores the
 * sub-column account data in Context["treedatasource2"], supplies the book code "MDL", and throws
 * when no account tracks auxiliary items.
 */
using System;
using IndustryTradeServer.FAManage.Common;
using Galbenia.XiWa.Script;
using CommonServer.Report;
using ServerCommonLibrary.Common;

namespace IndustryTradeServer.FAManage.Report.AssReport.MtypeReport
{
    /// <summary>
    /// 辅助核算余额查询
    /// </summary>
    public class MtypeMutilColBalanceQueryService : AssReportQueryParentService
    {
        #region 初始化
        /// <summary>
        /// 初始化
        /// </summary>
        public override void Initialize()
        {
            base.Initialize();
            // Runs after base.Initialize and exposes the inherited GetSonColAtype result to the
            // page.
            Context["treedatasource2"] = GetSonColAtype();
        }

        #region 其他
        protected override string GetBookName()
        {
            return "MDL";
        }

        protected override void AlertNotHasAss()
        {
            // Throwing here stops the caller's flow with this message.
            throw new Exception("系统没有核算项目的会计科目。");
        }
        #endregion

        #endregion 
    }
}
