/*
 * Points a BillParentServiceProxy subclass at the BillOtherGatheringService path; it declares only
 * the constructor, so all behaviour is inherited.
 */
using Carpa.Net;
using Carpa.Collections;
using CommonServer.Bills.Proxy;
using IndustryTradeServer.CAManage.Bills.Proxy;

namespace IndustryTradeServer.CAManage.Bills.Proxy
{

	/// <summary>
	/// Interface Proxy class implementation.
	/// </summary>
	public class BillOtherGatheringServiceProxy : BillParentServiceProxy
	{
		public BillOtherGatheringServiceProxy(): base("IndustryTradeServer/IndustryTradeServer.CAManage.Bills.BillOtherGatheringService.ajax")
		{
		}
	}
}
