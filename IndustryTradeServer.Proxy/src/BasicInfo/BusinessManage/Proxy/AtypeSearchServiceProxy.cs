/*
 * Points a PageServiceProxy at one ajax service path and adds no calls of its own, so all requests
 * go through inherited members.
 */
using System.Windows;
using System.Windows.Controls;
using Carpa.Collections;
using Carpa.Net;
namespace IndustryTradeServer.BasicInfo.BusinessManage.Proxy
{
	/// <summary>辅助账结构查询服务的代理类</summary>
	public class AtypeSearchServiceProxy : PageServiceProxy
	{
		public AtypeSearchServiceProxy()
			: base("IndustryTradeServer/IndustryTradeServer.BasicInfo.BusinessManage.AtypeSearchService.ajax")
		{
		}
	}
}
