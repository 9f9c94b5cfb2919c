namespace IndustryTradeServer.BuyManage.Report.Proxy {
	/// <summary>
	/// 供应商暂估价汇总服务端代理类
	/// </summary>
	public class ProviderEstimatePriceGatherServiceProxy : CommonServer.Report.Proxy.GatherReportParentServiceProxy {
		/// <summary>
		/// 供应商暂估价汇总
		/// </summary>
		public ProviderEstimatePriceGatherServiceProxy() : base("IndustryTradeServer/IndustryTradeServer.BuyManage.Report.ProviderEstimatePriceGatherService.ajax") {}
	}
}
