/*
 * Points a page proxy at the DrawBarService endpoint and declares no remote calls of its own.
 */
using Carpa.Net;

namespace IndustryTradeServer.FAManage.Report.Proxy
{
	/// <summary>
	/// 财务比率曲线
	/// </summary>
	public class DrawBarServiceProxy : PageServiceProxy
	{
        public DrawBarServiceProxy() : base("IndustryTradeServer/IndustryTradeServer.FAManage.Report.DrawBarService.ajax") { }

	}
}
