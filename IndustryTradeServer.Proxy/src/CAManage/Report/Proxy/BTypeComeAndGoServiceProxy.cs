/*
 * Ties a CSComeAndGoBaseServiceProxy subclass to the BTypeComeAndGoService path and declares
 * nothing but the constructor that passes that path upward.
 */
using Carpa.Net;
using Carpa.Collections;
using IndustryTradeServer.CAManage.Report.Proxy;

namespace IndustryTradeServer.CAManage.Report.Proxy
{
	/// <summary>
	/// Interface Proxy class implementation.
	/// </summary>
	public class BTypeComeAndGoServiceProxy : CSComeAndGoBaseServiceProxy
	{
		public BTypeComeAndGoServiceProxy(): base("IndustryTradeServer/IndustryTradeServer.CAManage.Report.BTypeComeAndGoService.ajax")
		{
		}
	}
}
