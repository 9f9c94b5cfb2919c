/*
 * Client proxy for the BillIniSettleService path that adds a settled check on top of
 * BillParentServiceProxy, offered with a handler and as a direct return.
 */
using System;
using System.Windows;
using System.Windows.Controls;
using Carpa.Collections;
using Carpa.Net;


namespace IndustryTradeServer.CAManage.Bills.Proxy
{
	public class BillIniSettleServiceProxy : CommonServer.Bills.Proxy.BillParentServiceProxy
	{
		public BillIniSettleServiceProxy()
			: base("IndustryTradeServer/IndustryTradeServer.CAManage.Bills.BillIniSettleService.ajax")
		{
		}
		
		/// <summary>
		/// The keys keep the capitalised "Vchtype" and "Vchcode" spelling of the parameters, and
		/// that spelling is what the server receives.
		/// </summary>
		public void IsBillSettled(int Vchtype,int Vchcode,Carpa.Net.WebServiceSucceedEventHandler<bool> onSuccess) 
		{
			Invoke<bool>("IsBillSettled", new Carpa.Collections.HashObject(new String[] { "Vchtype","Vchcode"}, new object[] { Vchtype, Vchcode}), onSuccess);
		}
		
		public bool IsBillSettled(int Vchtype,int Vchcode) 
		{
			return Invoke<bool>("IsBillSettled", new Carpa.Collections.HashObject(new String[] { "Vchtype","Vchcode"}, new object[] { Vchtype, Vchcode}));
		}
	}
}
