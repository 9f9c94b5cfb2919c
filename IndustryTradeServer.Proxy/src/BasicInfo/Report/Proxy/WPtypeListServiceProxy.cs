/*
 * Client proxy for the WPtypeListService path that adds one call on top of the inherited
 * BaseListServiceProxy members.
 */
using System;
using System.Windows;
using System.Windows.Controls;
using Carpa.Collections;
using Carpa.Net;


namespace IndustryTradeServer.BasicInfo.Report.Proxy
{
	public class WPtypeListServiceProxy : CommonServer.Report.Proxy.BaseListServiceProxy
	{
		public WPtypeListServiceProxy()
			: base("IndustryTradeServer/IndustryTradeServer.BasicInfo.Report.WPtypeListService.ajax")
		{
		}
		
		/// <summary>
		/// baseType and typeId are sent in that order under matching keys, and the bool reaches the
		/// caller only through onSuccess.
		/// </summary>
		public void BaseIsDeleted(string baseType,string typeId,Carpa.Net.WebServiceSucceedEventHandler<bool> onSuccess) 
		{
			Invoke<bool>("BaseIsDeleted", new Carpa.Collections.HashObject(new String[] { "baseType","typeId"}, new object[] { baseType, typeId}), onSuccess);
		}
		
	}
}
