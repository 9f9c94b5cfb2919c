namespace IndustryTradeServer.SaleManage.Report.Proxy {
	/// <summary>
	/// 品牌折扣明细表服务端代理类
	/// </summary>
	public class BrandsDetailServiceProxy : CommonServer.Report.Proxy.DetailReportParentServiceProxy {
		/// <summary>
		/// 品牌折扣明细表
		/// </summary>
		public BrandsDetailServiceProxy() : base("IndustryTradeServer/IndustryTradeServer.SaleManage.Report.BrandsDetailService.ajax") {}
	}
}
