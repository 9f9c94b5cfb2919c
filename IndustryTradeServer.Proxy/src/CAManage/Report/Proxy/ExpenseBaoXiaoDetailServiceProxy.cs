/*
 * Points the inherited detail-report proxy at one .ajax service path and adds no methods of its
 * own.
 */
using Carpa.Collections;
using Carpa.Net;

namespace IndustryTradeServer.CAManage.Report.Proxy
{
	public class ExpenseBaoXiaoDetailServiceProxy:CommonServer.Report.Proxy.DetailReportParentServiceProxy
	{
	   public ExpenseBaoXiaoDetailServiceProxy()
		   :base("IndustryTradeServer/IndustryTradeServer.CAManage.Report.ExpenseBaoXiaoDetailService.ajax")
		{ }
		
	}
}
