/*
 * Points its base proxy class at one .ajax service path and adds no methods of its own.
 */
using Carpa.Collections;
using Carpa.Net;

namespace IndustryTradeServer.FAManage.Report.AssReport.MtypeReport.Proxy
{
	public class MtypeEmployeeAccountServiceProxy:MtypeAccountParentServiceProxy
	{
	   public MtypeEmployeeAccountServiceProxy()
		   :base("IndustryTradeServer/IndustryTradeServer.FAManage.Report.AssReport.MtypeReport.MtypeEmployeeAccountService.ajax")
		{ }
		
	}
}
