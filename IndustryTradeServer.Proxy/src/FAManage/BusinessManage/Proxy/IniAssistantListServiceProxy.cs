/*
 * Client proxy for the IniAssistantListService path on FAManageServiceProxy, adding a delete call
 * in two forms.
 */
using System;
using System.Windows;
using System.Windows.Controls;
using Carpa.Collections;
using Carpa.Net;


namespace IndustryTradeServer.FAManage.BusinessManage.Proxy
{
	public class IniAssistantListServiceProxy : IndustryTradeServer.FAManage.Common.Proxy.FAManageServiceProxy
	{
		public IniAssistantListServiceProxy()
			: base("IndustryTradeServer/IndustryTradeServer.FAManage.BusinessManage.IniAssistantListService.ajax")
		{
		}
		
		/// <summary>
		/// param is nested whole under the key "param", and onSuccess carries no value.
		/// </summary>
		public void DeleteData(Carpa.Collections.IHashObject param,Carpa.Net.WebServiceSucceedEventHandler onSuccess) 
		{
			Invoke("DeleteData", new Carpa.Collections.HashObject(new String[] { "param"}, new object[] { param}), onSuccess);
		}
		
		/// <summary>
		/// Sends the same request with no handler and no return value.
		/// </summary>
		public void DeleteData(Carpa.Collections.IHashObject param) 
		{
			Invoke("DeleteData", new Carpa.Collections.HashObject(new String[] { "param"}, new object[] { param}));
		}
	}
}
