/*
 * Sends one Save request to the CalenderSetService endpoint, packing a start and end date plus
 * seven flags into a named-argument map; the service's bool reply reaches the caller only through
 * onSuccess.
 */
using System;
using System.Windows;
using System.Windows.Controls;
using Carpa.Net;
using Carpa.Collections;
using IndustryTradeServer.BasicInfo.BusinessManage.Proxy;

namespace IndustryTradeServer.BasicInfo.BusinessManage.Proxy
{
	public class CalenderSetServiceProxy : PageServiceProxy
	{
		public CalenderSetServiceProxy() :
			base("IndustryTradeServer/IndustryTradeServer.BasicInfo.BusinessManage.CalenderSetService.ajax")
		{
		}
		
		public void Save(DateTime start ,DateTime end ,bool wk1 ,bool wk2 ,bool wk3 ,bool wk4 ,bool wk5 ,bool wk6 ,bool wk7 ,Carpa.Net.WebServiceSucceedEventHandler<bool> onSuccess)
		{
			 // Keys and values pair by position, so reordering one array without the other sends
			 // values under the wrong names.
			 Invoke<bool>("Save",new HashObject(new string[]{"start","end","wk1","wk2","wk3","wk4","wk5","wk6","wk7"},new object[]{start,end,wk1,wk2,wk3,wk4,wk5,wk6,wk7}),onSuccess,null);
		}
	}
}
