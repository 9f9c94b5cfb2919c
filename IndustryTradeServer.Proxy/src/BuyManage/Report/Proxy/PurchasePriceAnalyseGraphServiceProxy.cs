/*
 * Forwards one name lookup to an .ajax service path in two forms: the callback overload passes
 * onSuccess to Invoke, and the other returns Invoke's string result.
 */
using System;

using Carpa.Collections;
using Carpa.Net;

namespace IndustryTradeServer.BuyManage.Report.Proxy
{
	public class PurchasePriceAnalyseGraphServiceProxy:PageServiceProxy
	{
	   public PurchasePriceAnalyseGraphServiceProxy()
		   :base("IndustryTradeServer/IndustryTradeServer.BuyManage.Report.PurchasePriceAnalyseGraphService.ajax")
		{
		}

		/// <summary>
		/// typeid, tableName and bTypeMode are all sent as strings under keys of the same names, in
		/// the same order in both arrays.
		/// </summary>
		public void GetFullName(System.String typeid, System.String tableName,System.String bTypeMode,
			WebServiceSucceedEventHandler<System.String> onSuccess)
		{
			this.Invoke<System.String>("GetFullName",  new HashObject(
				new string[]{"typeid", "tableName","bTypeMode"},
				new object[]{typeid, tableName,bTypeMode}
			)
				, onSuccess);
		}

		public System.String GetFullName(System.String typeid, System.String tableName,System.String bTypeMode)
		{
			return this.Invoke<System.String>("GetFullName",  new HashObject(
				new string[]{"typeid", "tableName","bTypeMode"},
				new object[]{typeid, tableName,bTypeMode}
			)
				);
		}

	}
}
