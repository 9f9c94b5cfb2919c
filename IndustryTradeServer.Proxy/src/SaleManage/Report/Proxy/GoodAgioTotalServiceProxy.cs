/*
 * Binds the base report proxy to the GoodAgioTotalService path; the class declares no operations
 * beyond the constructor.
 */
namespace IndustryTradeServer.SaleManage.Report.Proxy
{
	using Carpa.Collections;
	using Carpa.Net;

	public class GoodAgioTotalServiceProxy : CommonServer.Report.Proxy.BaseReportServiceProxy
	{
		public GoodAgioTotalServiceProxy() : base("IndustryTradeServer/IndustryTradeServer.SaleManage.Report.GoodAgioTotalService.ajax")
		{
		}
	}
}
