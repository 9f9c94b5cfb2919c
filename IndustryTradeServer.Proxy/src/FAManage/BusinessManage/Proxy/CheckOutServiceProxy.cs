/*
 * Client proxy for the CheckOutService path, built on FAManageServiceProxy. Every call here exists
 * twice: once reporting through a success handler and once returning the server's result directly.
 */
using System;
using System.Windows;
using System.Windows.Controls;
using Carpa.Collections;
using Carpa.Net;


namespace IndustryTradeServer.FAManage.BusinessManage.Proxy
{
	public class CheckOutServiceProxy : IndustryTradeServer.FAManage.Common.Proxy.FAManageServiceProxy
	{
		public CheckOutServiceProxy()
			: base("IndustryTradeServer/IndustryTradeServer.FAManage.BusinessManage.CheckOutService.ajax")
		{
		}
		
		/// <summary>
		/// The result is an IHashObject rather than a bool, so callers read its fields instead of
		/// testing it.
		/// </summary>
		public void IsHaveJZSY(Carpa.Net.WebServiceSucceedEventHandler<Carpa.Collections.IHashObject> onSuccess) 
		{
			Invoke<Carpa.Collections.IHashObject>("IsHaveJZSY", new Carpa.Collections.HashObject(), onSuccess);
		}
		
		public Carpa.Collections.IHashObject IsHaveJZSY() 
		{
			return Invoke<Carpa.Collections.IHashObject>("IsHaveJZSY", new Carpa.Collections.HashObject());
		}
		
		/// <summary>
		/// period goes out as an int under the key "period".
		/// </summary>
		public void IntfIsNeedDo(int period,Carpa.Net.WebServiceSucceedEventHandler<bool> onSuccess) 
		{
			Invoke<bool>("IntfIsNeedDo", new Carpa.Collections.HashObject(new String[] { "period"}, new object[] { period}), onSuccess);
		}
		
		public bool IntfIsNeedDo(int period) 
		{
			return Invoke<bool>("IntfIsNeedDo", new Carpa.Collections.HashObject(new String[] { "period"}, new object[] { period}));
		}
		
		/// <summary>
		/// CheckOut sends no arguments and yields an int from the server.
		/// </summary>
		public void CheckOut(Carpa.Net.WebServiceSucceedEventHandler<int> onSuccess) 
		{
			Invoke<int>("CheckOut", new Carpa.Collections.HashObject(), onSuccess);
		}
		
		public int CheckOut() 
		{
			return Invoke<int>("CheckOut", new Carpa.Collections.HashObject());
		}
		
		/// <summary>
		/// The key is "AYear" with that capitalisation, and the year is sent as an int.
		/// </summary>
		public void HasNextAccountYear(int AYear,Carpa.Net.WebServiceSucceedEventHandler<bool> onSuccess) 
		{
			Invoke<bool>("HasNextAccountYear", new Carpa.Collections.HashObject(new String[] { "AYear"}, new object[] { AYear}), onSuccess);
		}
		
		public bool HasNextAccountYear(int AYear) 
		{
			return Invoke<bool>("HasNextAccountYear", new Carpa.Collections.HashObject(new String[] { "AYear"}, new object[] { AYear}));
		}
	}
}
