/*
 * Binds a gather-report proxy to the StockExpensesGatherService endpoint; its only member passes
 * that service path to the base.
 */
using CommonServer.Report.Proxy;

namespace IndustryTradeServer.BuyManage.Report.Proxy
{
    public class StockExpensesGatherServiceProxy : GatherReportParentServiceProxy
    {
        public StockExpensesGatherServiceProxy() : base("IndustryTradeServer/IndustryTradeServer.BuyManage.Report.StockExpensesGatherService.ajax") { }
    }
}
