/*
 * Binds PageServiceProxy to the BarcodeAskService endpoint and adds no calls of its own, so any
 * requests go through inherited members.
 */
using System.Windows;
using System.Windows.Controls;
using Carpa.Net;
using Carpa.Collections;
using IndustryTradeServer.BasicInfo.BusinessManage.Proxy;

namespace IndustryTradeServer.BasicInfo.BusinessManage.Proxy
{
	public class BarcodeAskServiceProxy : PageServiceProxy
	{
		public BarcodeAskServiceProxy() :
			base("IndustryTradeServer/IndustryTradeServer.BasicInfo.BusinessManage.BarcodeAskService.ajax")
		{
		}
	}
}
