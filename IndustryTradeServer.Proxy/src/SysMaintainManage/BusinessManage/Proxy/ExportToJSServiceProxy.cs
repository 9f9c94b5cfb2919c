/*
 * Client proxy for the ExportToJSService path on DetailReportParentServiceProxy, adding
 * GetInforError in callback and direct-return forms.
 */
using System;
using System.Collections.Generic;
using System.Windows;
using System.Windows.Controls;
using Carpa.Collections;
using Carpa.Net;


namespace IndustryTradeServer.SysMaintainManage.BusinessManage.Proxy
{
	public class ExportToJSServiceProxy : CommonServer.Report.Proxy.DetailReportParentServiceProxy
	{
		public ExportToJSServiceProxy()
			: base("IndustryTradeServer/IndustryTradeServer.SysMaintainManage.BusinessManage.ExportToJSService.ajax")
		{
		}
		
		/// <summary>
		/// The caller's IList is sent whole under the key "list". The reply is an IHashObject,
		/// handed to onSuccess here and returned by the overload below.
		/// </summary>
		public void GetInforError(System.Collections.IList list,Carpa.Net.WebServiceSucceedEventHandler<Carpa.Collections.IHashObject> onSuccess) 
		{
			Invoke<Carpa.Collections.IHashObject>("GetInforError", new Carpa.Collections.HashObject(new String[] { "list"}, new object[] { list}), onSuccess);
		}
		
		public Carpa.Collections.IHashObject GetInforError(System.Collections.IList list) 
		{
			return Invoke<Carpa.Collections.IHashObject>("GetInforError", new Carpa.Collections.HashObject(new String[] { "list"}, new object[] { list}));
		}
	}
}
