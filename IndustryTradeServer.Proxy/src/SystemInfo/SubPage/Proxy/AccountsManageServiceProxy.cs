/*
 * Binds PageServiceProxy to the AccountsManageService endpoint and adds no calls of its own, so
 * any requests go through inherited members.
 */
using System.Windows;
using System.Windows.Controls;
using Carpa.Net;
using Carpa.Collections;
using IndustryTradeServer.SystemInfo.SubPage.Proxy;

namespace IndustryTradeServer.SystemInfo.SubPage.Proxy
{
	public class AccountsManageServiceProxy : PageServiceProxy
	{
		public AccountsManageServiceProxy() :
			base("IndustryTradeServer/IndustryTradeServer.SystemInfo.SubPage.AccountsManageService.ajax")
		{
		}
	}
}
