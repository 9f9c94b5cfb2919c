/*
 * Offers one remote call, SetOAAccount, which sends dbName, userid and pwd together in one
 * HashObject to the SetOAService endpoint and signals completion through a non-generic handler.
 */
using System.Windows;
using System.Windows.Controls;
using Carpa.Net;
using Carpa.Collections;
using IndustryTradeServer.SystemInfo.Proxy;

namespace IndustryTradeServer.SystemInfo.Proxy
{
	public class SetOAServiceProxy : PageServiceProxy
	{
		public SetOAServiceProxy() :
			base("IndustryTradeServer/IndustryTradeServer.SystemInfo.SetOAService.ajax")
		{
		}
		
		public void SetOAAccount(string dbName ,string userid ,string pwd ,Carpa.Net.WebServiceSucceedEventHandler onSuccess)
		{
			 Invoke("SetOAAccount",new HashObject(new string[]{"dbName","userid","pwd"},new object[]{dbName,userid,pwd}),onSuccess,null);
		}
	}
}
