namespace IndustryTradeServer.BasicInfo.Report.Proxy {
	/// <summary>
	/// 往来客户服务端代理类
	/// </summary>
	public class DtypeListServiceProxy : CommonServer.Report.Proxy.BaseListServiceProxy {
		/// <summary>
		/// 往来客户
		/// </summary>
		public DtypeListServiceProxy() : base("IndustryTradeServer/IndustryTradeServer.BasicInfo.Report.DtypeListService.ajax") {}
	}
}
