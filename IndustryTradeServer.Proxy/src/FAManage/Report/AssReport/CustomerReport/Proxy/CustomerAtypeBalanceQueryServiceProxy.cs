/*
 * Binds an AssReportQueryParentServiceProxy to the CustomerAtypeBalanceQueryService endpoint and
 * adds no methods of its own.
 */
using Carpa.Collections;
using Carpa.Net;
using IndustryTradeServer.FAManage.Report.AssReport.Proxy;
namespace IndustryTradeServer.FAManage.Report.AssReport.CustomerReport.Proxy
{
	public class CustomerAtypeBalanceQueryServiceProxy : AssReportQueryParentServiceProxy
	{
		public CustomerAtypeBalanceQueryServiceProxy() : base("IndustryTradeServer/IndustryTradeServer.FAManage.Report.AssReport.CustomerReport.CustomerAtypeBalanceQueryService.ajax")
		{
		}
	}
}
