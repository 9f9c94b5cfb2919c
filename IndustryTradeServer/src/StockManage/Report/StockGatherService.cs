/*
 * Stock gather report that takes its setup and data sources from StockGatherBaseService and adds a
 * web method checking the current user's access to the function named 库存明细表.
 */
using Galbenia.Web.Script;
using CommonServer.Report;
using Galbenia.XiWa.Script;
using Galbenia.Web.Ajax;
using ServerCommonLibrary.Common;
using ServerCommonLibrary.Proc;

namespace IndustryTradeServer.StockManage.Report
{
    public class StockGatherService : StockGatherBaseService
    {
        public override void Initialize()
        {
            base.Initialize();
        }

        [WebMethod, NeedSyncProxy]
        public bool CheckFun()
        {
            return CommonFunc.CheckFunction("库存明细表", CurrentUser.GetCurrentUserId());
        }

    }
}
