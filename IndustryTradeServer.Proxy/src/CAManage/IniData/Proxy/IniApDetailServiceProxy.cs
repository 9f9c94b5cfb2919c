/*
 * Client proxy for the IniApDetailService path. It offers two grid-data calls that each pass one
 * query IHashObject, a CheckViewCost flag, and two calls that return the current JxcPeriod start
 * and end as strings. Each call sends a named HashObject through the inherited Invoke, either with
 * a handler or returning the result directly.
 */
using System;
using System.Windows;
using System.Windows.Controls;
using Carpa.Collections;
using Carpa.Net;


namespace IndustryTradeServer.CAManage.IniData.Proxy
{
	public class IniApDetailServiceProxy : CommonServer.Report.Proxy.BaseReportServiceProxy
	{
		public IniApDetailServiceProxy()
			: base("IndustryTradeServer/IndustryTradeServer.CAManage.IniData.IniApDetailService.ajax")
		{
		}
		
		/// <summary>
		/// queryParams is nested whole under the key "queryParams", and the grid result comes back
		/// as an IHashObject through onSuccess.
		/// </summary>
		public void GetGridData(Carpa.Collections.IHashObject queryParams,Carpa.Net.WebServiceSucceedEventHandler<Carpa.Collections.IHashObject> onSuccess) 
		{
			Invoke<Carpa.Collections.IHashObject>("GetGridData", new Carpa.Collections.HashObject(new String[] { "queryParams"}, new object[] { queryParams}), onSuccess);
		}
		
		/// <summary>
		/// Takes the same argument as GetGridData and differs only in the server method name it
		/// invokes.
		/// </summary>
		public void GetGridDataByServerPager(Carpa.Collections.IHashObject queryParams,Carpa.Net.WebServiceSucceedEventHandler<Carpa.Collections.IHashObject> onSuccess) 
		{
			Invoke<Carpa.Collections.IHashObject>("GetGridDataByServerPager", new Carpa.Collections.HashObject(new String[] { "queryParams"}, new object[] { queryParams}), onSuccess);
		}
		
		public void CheckViewCost(Carpa.Net.WebServiceSucceedEventHandler<bool> onSuccess) 
		{
			Invoke<bool>("CheckViewCost", new Carpa.Collections.HashObject(), onSuccess);
		}
		
		public bool CheckViewCost() 
		{
			return Invoke<bool>("CheckViewCost", new Carpa.Collections.HashObject());
		}
		
		/// <summary>
		/// No arguments are sent, and the date comes back as a string rather than a DateTime.
		/// </summary>
		public void CurrJxcPeriodToStartDate(Carpa.Net.WebServiceSucceedEventHandler<string> onSuccess) 
		{
			Invoke<string>("CurrJxcPeriodToStartDate", new Carpa.Collections.HashObject(), onSuccess);
		}
		
		public string CurrJxcPeriodToStartDate() 
		{
			return Invoke<string>("CurrJxcPeriodToStartDate", new Carpa.Collections.HashObject());
		}
		
		public void CurrJxcPeriodToEndDate(Carpa.Net.WebServiceSucceedEventHandler<string> onSuccess) 
		{
			Invoke<string>("CurrJxcPeriodToEndDate", new Carpa.Collections.HashObject(), onSuccess);
		}
		
		public string CurrJxcPeriodToEndDate() 
		{
			return Invoke<string>("CurrJxcPeriodToEndDate", new Carpa.Collections.HashObject());
		}
	}
}
