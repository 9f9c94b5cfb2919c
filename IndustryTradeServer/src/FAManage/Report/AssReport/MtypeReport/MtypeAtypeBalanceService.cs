/*
 * Serves the category by first-level account balance report. After the parent sets the query
 * parameters, the selected item ID is copied into is_MtypeId. Data requests are answered by the
 * parent's GeneralAssBalanceDataSource rather than a dedicated DAL call.
 */
using Carpa;
using Galbenia.Web.Ajax;
using System.Data;
using ServerCommonLibrary.Common;
using IndustryTradeServer.FAManage.DAL.Report;
using Galbenia.Web.Script;

namespace IndustryTradeServer.FAManage.Report.AssReport.MtypeReport
{
    /// <summary>
    /// 分类与一级科目余额表。
    /// </summary>
    public class MtypeAtypeBalanceService : AssReportParentService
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
            // overwrites any is_MtypeId already present.
            PageParams["is_MtypeId"] = PageParams["is_Xtypeid"];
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
            // Uses the shared balance query from the parent class, with the parameter hash
            // unchanged.
            return GeneralAssBalanceDataSource(param);
        }

        #endregion
    }
}
