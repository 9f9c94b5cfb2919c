using System;
using System.ComponentModel.Composition;
using System.Windows;
using Carpa.Data;
using Carpa.Silverlight;
using Carpa.Silverlight.Server;
using Carpa.Data.Persistent;
using System.Windows.Ria.Data;
using System.Windows.Controls;
using Carpa.Utility;
using Carpa.Collections;
using Carpa.Data.Orm;
using Carpa.Data.Orm.Criterion;
using Carpa.Net;
using IndustryTradeServer.CAManage.Bills.Web;


namespace IndustryTradeServer.CAManage.Bills.Proxy
{
	/// <summary>
	/// Client stub for opening bill settlement, built on the shared bill proxy base.
	/// </summary>
	public class BillIniSettleServiceProxy : CommonServer.Bills.Proxy.BillParentServiceProxy
	{
		public BillIniSettleServiceProxy()
			: base("IndustryTradeServer/IndustryTradeServer.CAManage.Bills.BillIniSettleService.ajax")
		{
		}
		
		/// <summary>
		/// The keys "Vchtype" and "Vchcode" are case-sensitive names the server binds by.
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
