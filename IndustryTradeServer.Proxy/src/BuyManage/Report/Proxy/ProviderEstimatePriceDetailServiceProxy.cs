namespace IndustryTradeServer.BuyManage.Report.Proxy {
	/// <summary>
	/// 供应商暂估明细表服务端代理类
	/// </summary>
	public class ProviderEstimatePriceDetailServiceProxy : CommonServer.Report.Proxy.DetailReportParentServiceProxy {
		/// <summary>
		/// 供应商暂估明细表
		/// </summary>
		public ProviderEstimatePriceDetailServiceProxy() : base("IndustryTradeServer/IndustryTradeServer.BuyManage.Report.ProviderEstimatePriceDetailService.ajax") {}
	}
}
