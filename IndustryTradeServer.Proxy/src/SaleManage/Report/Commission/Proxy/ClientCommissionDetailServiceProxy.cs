namespace IndustryTradeServer.SaleManage.Report.Commission.Proxy {
	/// <summary>
	/// 销售提成的代理类
	/// </summary>
	public class ClientCommissionDetailServiceProxy : CommonServer.Report.Proxy.DetailReportParentServiceProxy {
		/// <summary>
		/// 销售提成
		/// </summary>
		public ClientCommissionDetailServiceProxy() : base("IndustryTradeServer/IndustryTradeServer.SaleManage.Report.Commission.ClientCommissionDetailService.ajax") {}
	}
}
