namespace IndustryTradeServer.BasicInfo.Report.Proxy {
	/// <summary>
	/// 毛利类型服务端代理类
	/// </summary>
	public class GPTypeListServiceProxy : CommonServer.Report.Proxy.BaseListServiceProxy {
		/// <summary>
		/// 毛利类型
		/// </summary>
		public GPTypeListServiceProxy() : base("IndustryTradeServer/IndustryTradeServer.BasicInfo.Report.GPTypeListService.ajax") {}
	}
}
