using Carpa.Net;

namespace IndustryTradeServer.SystemInfo.SubPage.Proxy
{
	/// <summary>
	/// 分公司调用查询的Proxy
	/// </summary>
	public class SubReportServiceProxy : PageServiceProxy
	{ 
		/// <summary>
		///分公司调用查询 
		/// </summary>
		public SubReportServiceProxy()
			: base("IndustryTradeServer/IndustryTradeServer.SystemInfo.SubPage.SubReportService.ajax")
		{ }
	}
}
