/*
 * Points the inherited list proxy at a single .ajax service path and adds no methods of its own.
 */
using Carpa.Collections;
using Carpa.Net;

namespace IndustryTradeServer.BasicInfo.Report.Proxy
{
	public class QtypeListServiceProxy : CommonServer.Report.Proxy.BaseListServiceProxy
	{
		public QtypeListServiceProxy()
			:base("IndustryTradeServer/IndustryTradeServer.BasicInfo.Report.QtypeListService.ajax")
		{
		}
	}
}
