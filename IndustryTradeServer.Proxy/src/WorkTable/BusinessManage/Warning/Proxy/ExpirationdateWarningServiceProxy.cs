/*
 * Client proxy for the expiration-date warning service; it only fixes its service path and
 * declares no calls, so any it offers come from BaseWarningParentServiceProxy.
 */
using System.Windows;
using Carpa.Net;
using Carpa.Collections;
using IndustryTradeServer.WorkTable.BusinessManage.Warning.Proxy;

namespace IndustryTradeServer.WorkTable.BusinessManage.Warning.Proxy
{
	public class ExpirationdateWarningServiceProxy : BaseWarningParentServiceProxy
	{
		public ExpirationdateWarningServiceProxy() : base("IndustryTradeServer/IndustryTradeServer.WorkTable.BusinessManage.Warning.ExpirationdateWarningService.ajax") {
		}
	}
}
