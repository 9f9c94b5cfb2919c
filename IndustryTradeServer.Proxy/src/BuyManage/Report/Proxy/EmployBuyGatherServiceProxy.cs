namespace IndustryTradeServer.BuyManage.Report.Proxy {
	/// <summary>
	/// 职员采购汇总服务端代理类
	/// </summary>
	public class EmployBuyGatherServiceProxy : BuyGatherBaseServiceProxy {
		/// <summary>
		/// 职员采购汇总
		/// </summary>
		public EmployBuyGatherServiceProxy() : base("IndustryTradeServer/IndustryTradeServer.BuyManage.Report.EmployBuyGatherService.ajax") {}
	}
}
