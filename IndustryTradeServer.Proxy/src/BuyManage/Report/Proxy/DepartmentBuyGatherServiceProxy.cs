/*
 * Binds the calls inherited from BuyGatherBaseServiceProxy to the DepartmentBuyGatherService path
 * and adds no operations of its own.
 */
using Carpa.Net;
using Carpa.Collections;

namespace IndustryTradeServer.BuyManage.Report.Proxy
{
    public class DepartmentBuyGatherServiceProxy : BuyGatherBaseServiceProxy
    {
		public DepartmentBuyGatherServiceProxy() : base("IndustryTradeServer/IndustryTradeServer.BuyManage.Report.DepartmentBuyGatherService.ajax")
		{
		}
	}
}
