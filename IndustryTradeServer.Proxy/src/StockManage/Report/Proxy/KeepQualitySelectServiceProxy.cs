/*
 * Binds the base report proxy to the KeepQualitySelectService path; it declares only a
 * constructor.
 */
namespace IndustryTradeServer.StockManage.Report.Proxy
{
	using Carpa.Collections;
	using Carpa.Net;

	public class KeepQualitySelectServiceProxy : CommonServer.Report.Proxy.BaseReportServiceProxy
	{
		public KeepQualitySelectServiceProxy() : base("IndustryTradeServer/IndustryTradeServer.StockManage.Report.KeepQualitySelectService.ajax")
		{
		}
	}
}
