/*
 * Prepares the assistant-accounting detail page by adding the CommonFunc.CheckIniOver result and
 * the current year to the base context.
 */
using Global = ServerCommonLibrary.Common;
using System.Web;
using Galbenia.Web.Ajax;
using Galbenia.Web.Script;


using IndustryTradeServer.FAManage.Common;

using ServerCommonLibrary.Bills;
using ServerCommonLibrary.Common;

using ServerCommonLibrary.Proc;

namespace IndustryTradeServer.FAManage.Analysis
{
    /// <summary>
    ///     辅助核算明细表子服务
    /// </summary>
    public class AnalysebyAssService : FAManageService
    {
        #region ----- 标准初始化入口 -----
        /// <summary>
        ///         标准初始化入口
        /// </summary>
        public override void Initialize()
        {
            base.Initialize();
            // Both values are added after base.Initialize, so they sit alongside the base context.
            Context["IniOver"] = CommonFunc.CheckIniOver();
            Context["CurrentYear"] = CommonFunc.GetCurrentYear();

        }
        #endregion
    }
}
