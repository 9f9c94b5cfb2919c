using Carpa.Collections;
namespace IndustryTradeServer.CAManage.Report.Proxy {
	/// <summary>
	/// 往来账款明细表服务端代理类
	/// </summary>
	public class ApAccountQueryServiceProxy : CommonServer.Report.Proxy.DetailReportParentServiceProxy {
		/// <summary>
		/// 往来账款明细表
		/// </summary>
		public ApAccountQueryServiceProxy() : base("IndustryTradeServer/IndustryTradeServer.CAManage.Report.ApAccountQueryService.ajax") {}
	}
}
