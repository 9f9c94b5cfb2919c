/*
 * Binds the purchase price analysis proxy to its .ajax path; every operation comes from
 * GatherReportParentServiceProxy.
 */
using CommonServer.Report.Proxy;

namespace IndustryTradeServer.BuyManage.Report.Proxy {
	/// <summary>
	/// 采购价格分析业务代理类
	/// </summary>
	public class BuyPriceAnalyseReportServiceProxy : GatherReportParentServiceProxy{
		public BuyPriceAnalyseReportServiceProxy() : base("IndustryTradeServer/IndustryTradeServer.BuyManage.Report.BuyPriceAnalyseReportService.ajax"){}
    }
}
