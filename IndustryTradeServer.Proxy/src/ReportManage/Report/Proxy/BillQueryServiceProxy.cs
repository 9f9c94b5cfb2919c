namespace IndustryTradeServer.ReportManage.Report.Proxy {
	/// <summary>
	/// 单据查询服务端代理类
	/// </summary>
	public class BillQueryServiceProxy : CommonServer.Report.Proxy.DetailReportParentServiceProxy {
		/// <summary>
		/// 单据查询
		/// </summary>
		public BillQueryServiceProxy() : base("IndustryTradeServer/IndustryTradeServer.ReportManage.Report.BillQueryService.ajax") {}
	}
}
