/*
 * Proxy for a remote employee pay report service built on GatherReportParentServiceProxy. It
 * fetches grid data for a bag of query parameters, reads a system value by name, lists salary
 * items and checks whether an employee id exists. Each call is a one-line forward to Invoke with
 * the method name and a HashObject of its arguments. Every call except GetGridData has both a
 * callback form and a returning form.
 */
#pragma warning disable 1591

namespace IndustryTradeServer.WAManage.Report.Proxy
{
	using System.Collections.Generic;
	using Carpa.Net;
	using Carpa.Collections;
	using CommonServer.Report.Proxy;
	
	public partial class GZEmployePayReportServiceProxy : GatherReportParentServiceProxy
	{
		public GZEmployePayReportServiceProxy() :
				base("IndustryTradeServer/IndustryTradeServer.WAManage.Report.GZEmployePayReportService.ajax")
		{
		}

		public void GetGridData(IHashObject queryParams, WebServiceSucceedEventHandler<IHashObject> onSuccess)
		{
			this.Invoke<IHashObject>("GetGridData", new HashObject("queryParams", queryParams), onSuccess, null);
		}

		public void GetSysValueCW(string name, WebServiceSucceedEventHandler<string> onSuccess)
		{
			this.Invoke<string>("GetSysValueCW", new HashObject("name", name), onSuccess, null);
		}

		public string GetSysValueCW(string name)
		{
			return this.Invoke<string>("GetSysValueCW", new HashObject("name", name));
		}

		/// <summary>
		/// IList is written fully qualified because this file imports System.Collections.Generic
		/// but not System.Collections.
		/// </summary>
		public void GetSalaryItemList(WebServiceSucceedEventHandler<System.Collections.IList> onSuccess)
		{
			this.Invoke<System.Collections.IList>("GetSalaryItemList", new HashObject(), onSuccess, null);
		}

		public System.Collections.IList GetSalaryItemList()
		{
			return this.Invoke<System.Collections.IList>("GetSalaryItemList", new HashObject());
		}

		public void CheckEmployeeExists(string etypeid, WebServiceSucceedEventHandler<bool> onSuccess)
		{
			this.Invoke<bool>("CheckEmployeeExists", new HashObject("etypeid", etypeid), onSuccess, null);
		}

		public bool CheckEmployeeExists(string etypeid)
		{
			return this.Invoke<bool>("CheckEmployeeExists", new HashObject("etypeid", etypeid));
		}

	}

}

#pragma warning restore 1591
