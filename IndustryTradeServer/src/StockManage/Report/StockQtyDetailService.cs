/*
 * Stock quantity detail report service. All of its report behaviour comes from
 * StockDetailBaseService, and Initialize only calls the base.
 */
using Galbenia.Web.Ajax;
using Galbenia.Web.Script;
using CommonServer.Report;
using ServerCommonLibrary;
using ServerCommonLibrary.Common;
using ServerCommonLibrary.Proc;

namespace IndustryTradeServer.StockManage.Report
{
    public class StockQtyDetailService : StockDetailBaseService
    {
        public override void Initialize()
        {
            base.Initialize();
        }
    }
}
