/*
 * Points the inherited detail-report proxy at one .ajax service path and adds a single Update
 * call.
 */
using System;

using Carpa.Collections;
using Carpa.Net;

namespace IndustryTradeServer.CAManage.Report.Proxy
{
	public class ExtendedAPServiceProxy:CommonServer.Report.Proxy.DetailReportParentServiceProxy
	{
	   public ExtendedAPServiceProxy()
		   :base("IndustryTradeServer/IndustryTradeServer.CAManage.Report.ExtendedAPService.ajax")
		{
		}
			
	
		
		/// <summary>
		/// Callback-only; vchcode comes before vchtype in both the key and the value arrays.
		/// </summary>
		public void Update(System.Int32 vchcode,System.Int32 vchtype, WebServiceSucceedEventHandler<System.Boolean> onSuccess)
		{
			this.Invoke<System.Boolean>("Update",  new HashObject(
				new string[]{"vchcode","vchtype"},
				new object[]{vchcode,vchtype}
			)
				, onSuccess);
		}
		
	}
}
