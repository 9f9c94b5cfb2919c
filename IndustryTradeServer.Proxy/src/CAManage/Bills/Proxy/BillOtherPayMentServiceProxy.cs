/*
 * Points the bill calls inherited from BillParentServiceProxy at the BillOtherPayMentService path
 * and adds no operations of its own.
 */
using Carpa.Net;
using Carpa.Collections;

namespace IndustryTradeServer.CAManage.Bills.Proxy
{
    public class BillOtherPayMentServiceProxy : CommonServer.Bills.Proxy.BillParentServiceProxy
    {
		public BillOtherPayMentServiceProxy() : base("IndustryTradeServer/IndustryTradeServer.CAManage.Bills.BillOtherPayMentService.ajax")
		{
		}
	}
}
