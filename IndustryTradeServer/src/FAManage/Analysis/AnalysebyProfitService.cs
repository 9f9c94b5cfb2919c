/*
 * Prepares the break-even analysis page by placing the CheckIniOver result and the current year in
 * the context after base setup.
 */
using IndustryTradeServer.FAManage.Common;
using ServerCommonLibrary.Common;

namespace IndustryTradeServer.FAManage.Analysis
{
    /// <summary>
    /// 盈亏平衡分析
    /// </summary>
    public class AnalysebyProfitService : FAManageService
    {
        public override void Initialize()
        {
            base.Initialize();
            Context["IniOver"] = CommonFunc.CheckIniOver();
            Context["CurrentYear"] = CommonFunc.GetCurrentYear();
        }
    }
}
