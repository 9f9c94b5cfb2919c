/*
 * Binds PageServiceProxy to the ApplyService endpoint and adds no calls of its own, so any
 * requests use inherited members.
 */
using System.Windows;
using System.Windows.Controls;
using Carpa.Net;
using Carpa.Collections;
using IndustryTradeServer.WorkTable.BusinessManage.Proxy;

namespace IndustryTradeServer.WorkTable.BusinessManage.Proxy
{
	public class ApplyServiceProxy : PageServiceProxy
	{
		public ApplyServiceProxy() :
			base("IndustryTradeServer/IndustryTradeServer.WorkTable.BusinessManage.ApplyService.ajax")
		{
		}
	}
}
