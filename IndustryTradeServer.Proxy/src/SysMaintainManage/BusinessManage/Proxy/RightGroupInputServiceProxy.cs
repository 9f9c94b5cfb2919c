/*
 * Client proxy for the RightGroupInputService path with three group-editing calls, each of which
 * reports an int through a success handler.
 */
using System;
using System.Windows;
using System.Windows.Controls;
using Carpa.Collections;
using Carpa.Net;


namespace IndustryTradeServer.SysMaintainManage.BusinessManage.Proxy
{
	public class RightGroupInputServiceProxy : Carpa.Net.PageServiceProxy
	{
		public RightGroupInputServiceProxy()
			: base("IndustryTradeServer/IndustryTradeServer.SysMaintainManage.BusinessManage.RightGroupInputService.ajax")
		{
		}
		
		/// <summary>
		/// AddGroup sends only name and memo, and unlike the two calls below it carries no id.
		/// </summary>
		public void AddGroup(string name,string memo,Carpa.Net.WebServiceSucceedEventHandler<int> onSuccess) 
		{
			Invoke<int>("AddGroup", new Carpa.Collections.HashObject(new String[] { "name","memo"}, new object[] { name, memo}), onSuccess);
		}
		
		/// <summary>
		/// CopyGroup and ModifyGroup send the same three keys in the same order and differ only in
		/// the server method name.
		/// </summary>
		public void CopyGroup(string id,string name,string memo,Carpa.Net.WebServiceSucceedEventHandler<int> onSuccess) 
		{
			Invoke<int>("CopyGroup", new Carpa.Collections.HashObject(new String[] { "id","name","memo"}, new object[] { id, name, memo}), onSuccess);
		}
		
		public void ModifyGroup(string id,string name,string memo,Carpa.Net.WebServiceSucceedEventHandler<int> onSuccess) 
		{
			Invoke<int>("ModifyGroup", new Carpa.Collections.HashObject(new String[] { "id","name","memo"}, new object[] { id, name, memo}), onSuccess);
		}

	}
}
