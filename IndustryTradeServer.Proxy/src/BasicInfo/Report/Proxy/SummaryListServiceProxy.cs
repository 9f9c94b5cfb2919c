/*
 * Forwards two calls to one .ajax service path. Each method packs its arguments into a HashObject
 * keyed by name and hands the callback to Invoke, so results reach the caller only through
 * onSuccess.
 */
using System;
using System.Collections;
using Carpa.Collections;
using Carpa.Net;

namespace IndustryTradeServer.BasicInfo.Report.Proxy
{
	public class SummaryListServiceProxy:PageServiceProxy
	{
		public SummaryListServiceProxy()
			:base("IndustryTradeServer/IndustryTradeServer.BasicInfo.Report.SummaryListService.ajax")
		{
		}
		/// <summary>
		/// Passes the caller's IHashObject whole, nested under the single key pa.
		/// </summary>
		public void GetList(Carpa.Collections.IHashObject pa, WebServiceSucceedEventHandler<System.Collections.IList> onSuccess)
		{
			this.Invoke<System.Collections.IList>("GetList",  new HashObject(
				new string[]{"pa"},
				new object[]{pa}
			)
				, onSuccess);
		}
		public void Delete(System.String cmode,System.Int32 id,System.Int32 parid, WebServiceSucceedEventHandler<System.Boolean> onSuccess)
		{
			this.Invoke<System.Boolean>("Delete",  new HashObject(
				new string[]{"cmode","id","parid"},
				new object[]{cmode,id,parid}
			)
				, onSuccess);
		}

	}
}
