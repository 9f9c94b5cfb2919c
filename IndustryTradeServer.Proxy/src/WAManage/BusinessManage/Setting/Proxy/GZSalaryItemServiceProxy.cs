/*
 * Client proxy for the GZSalaryItemService path. It reads grid rows and a system value by name,
 * saves a detain type, checks for detain data, and deletes or moves salary items by id. Every call
 * has one overload with a handler and one without, and each sends its arguments as a named
 * HashObject through the inherited Invoke.
 */
using System;
using System.Collections.Generic;
using System.Windows;
using System.Windows.Controls;
using Carpa.Collections;
using Carpa.Net;


namespace IndustryTradeServer.WAManage.BusinessManage.Setting.Proxy
{
	public class GZSalaryItemServiceProxy : Carpa.Net.PageServiceProxy
	{
		public GZSalaryItemServiceProxy()
			: base("IndustryTradeServer/IndustryTradeServer.WAManage.BusinessManage.Setting.GZSalaryItemService.ajax")
		{
		}
		
		/// <summary>
		/// No arguments are sent, and the rows come back as an untyped IList.
		/// </summary>
		public void GetGridData(Carpa.Net.WebServiceSucceedEventHandler<System.Collections.IList> onSuccess) 
		{
			Invoke<System.Collections.IList>("GetGridData", new Carpa.Collections.HashObject(), onSuccess);
		}
		
		public System.Collections.IList GetGridData() 
		{
			return Invoke<System.Collections.IList>("GetGridData", new Carpa.Collections.HashObject());
		}
		
		/// <summary>
		/// The lookup key goes out under "name", and the value comes back as a string.
		/// </summary>
		public void GetSysValue(string name,Carpa.Net.WebServiceSucceedEventHandler<string> onSuccess) 
		{
			Invoke<string>("GetSysValue", new Carpa.Collections.HashObject(new String[] { "name"}, new object[] { name}), onSuccess);
		}
		
		public string GetSysValue(string name) 
		{
			return Invoke<string>("GetSysValue", new Carpa.Collections.HashObject(new String[] { "name"}, new object[] { name}));
		}
		
		/// <summary>
		/// Uses the non-generic Invoke, so the handler form gets no value and the form without a
		/// handler returns nothing.
		/// </summary>
		public void SaveDetainType(int type,Carpa.Net.WebServiceSucceedEventHandler onSuccess) 
		{
			Invoke("SaveDetainType", new Carpa.Collections.HashObject(new String[] { "type"}, new object[] { type}), onSuccess);
		}
		
		public void SaveDetainType(int type) 
		{
			Invoke("SaveDetainType", new Carpa.Collections.HashObject(new String[] { "type"}, new object[] { type}));
		}
		
		/// <summary>
		/// No arguments are sent, and the bool comes from the server.
		/// </summary>
		public void CheckHasDetainData(Carpa.Net.WebServiceSucceedEventHandler<bool> onSuccess) 
		{
			Invoke<bool>("CheckHasDetainData", new Carpa.Collections.HashObject(), onSuccess);
		}
		
		public bool CheckHasDetainData() 
		{
			return Invoke<bool>("CheckHasDetainData", new Carpa.Collections.HashObject());
		}
		
		/// <summary>
		/// The id is sent as an int, and the server's int answer is handed back unchanged.
		/// </summary>
		public void DelSalaryItem(int id,Carpa.Net.WebServiceSucceedEventHandler<int> onSuccess) 
		{
			Invoke<int>("DelSalaryItem", new Carpa.Collections.HashObject(new String[] { "id"}, new object[] { id}), onSuccess);
		}
		
		public int DelSalaryItem(int id) 
		{
			return Invoke<int>("DelSalaryItem", new Carpa.Collections.HashObject(new String[] { "id"}, new object[] { id}));
		}
		
		/// <summary>
		/// UpSalaryItem and DownSalaryItem send the same single "id" key as DelSalaryItem and
		/// differ only in the server method name.
		/// </summary>
		public void UpSalaryItem(int id,Carpa.Net.WebServiceSucceedEventHandler<int> onSuccess) 
		{
			Invoke<int>("UpSalaryItem", new Carpa.Collections.HashObject(new String[] { "id"}, new object[] { id}), onSuccess);
		}
		
		public int UpSalaryItem(int id) 
		{
			return Invoke<int>("UpSalaryItem", new Carpa.Collections.HashObject(new String[] { "id"}, new object[] { id}));
		}
		
		public void DownSalaryItem(int id,Carpa.Net.WebServiceSucceedEventHandler<int> onSuccess) 
		{
			Invoke<int>("DownSalaryItem", new Carpa.Collections.HashObject(new String[] { "id"}, new object[] { id}), onSuccess);
		}
		
		public int DownSalaryItem(int id) 
		{
			return Invoke<int>("DownSalaryItem", new Carpa.Collections.HashObject(new String[] { "id"}, new object[] { id}));
		}
	}
}
