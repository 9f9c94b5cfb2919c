namespace IndustryTradeServer.BuyManage.Report.Proxy {
	/// <summary>
	/// 采购成本明细表服务端代理类
	/// </summary>
	public class BuyCostDetailServiceProxy : CommonServer.Report.Proxy.DetailReportParentServiceProxy {
		/// <summary>
		/// 采购成本明细表
		/// </summary>
		public BuyCostDetailServiceProxy() : base("IndustryTradeServer/IndustryTradeServer.BuyManage.Report.BuyCostDetailService.ajax") {}
	}
}
