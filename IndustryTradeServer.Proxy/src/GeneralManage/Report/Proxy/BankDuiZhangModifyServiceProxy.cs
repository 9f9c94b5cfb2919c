/*
 * Forwards report-editing calls to one .ajax service path. Most calls have a callback overload,
 * which passes onSuccess to Invoke and returns void, and a returning overload that hands back
 * Invoke's result. GetRPStartDate and ModifyData exist only in the callback form. Every call
 * builds a HashObject of named arguments, and that HashObject is empty for the parameterless
 * calls.
 */
using System;

using Carpa.Collections;
using Carpa.Net;

namespace IndustryTradeServer.GeneralManage.Report.Proxy
{
	public class BankDuiZhangModifyServiceProxy:PageServiceProxy
	{
	   public BankDuiZhangModifyServiceProxy()
		   :base("IndustryTradeServer/IndustryTradeServer.GeneralManage.Report.BankDuiZhangModifyService.ajax")
		{
		}
			
	
		
		public void GetRPStartDate(WebServiceSucceedEventHandler<Carpa.Collections.IHashObject> onSuccess)
		{
			this.Invoke<Carpa.Collections.IHashObject>("GetRPStartDate",  new HashObject(
				
			)
				, onSuccess);
		}
		
		
		
		/// <summary>
		/// The integer type and the date string are sent together; the date is not parsed or
		/// checked here.
		/// </summary>
		public void GetSerialNo(System.Int32 type,String date, WebServiceSucceedEventHandler<System.String> onSuccess)
		{
			this.Invoke<System.String>("GetSerialNo",  new HashObject(
				new string[]{"type","date"},
				new object[]{type,date}
			)
				, onSuccess);
		}
		
		public System.String GetSerialNo(System.Int32 type,String date)
		{
			return this.Invoke<System.String>("GetSerialNo",  new HashObject(
				new string[]{"type","date"},
				new object[]{type,date}
			)
				);
		}
		
		/// <summary>
		/// The caller's row is passed whole under the key rowData, and the reply arrives in
		/// onSuccess as an IHashObject.
		/// </summary>
		public void ModifyData(Carpa.Collections.IHashObject rowData, WebServiceSucceedEventHandler<Carpa.Collections.IHashObject> onSuccess)
		{
			this.Invoke<Carpa.Collections.IHashObject>("ModifyData",  new HashObject(
				new string[]{"rowData"},
				new object[]{rowData}
			)
				, onSuccess);
		}
		
		
		
		/// <summary>
		/// dataParams is nested as one value under its own key; its entries are not spread into the
		/// argument set.
		/// </summary>
		public void CheckSerialNo(Carpa.Collections.IHashObject dataParams, WebServiceSucceedEventHandler<Carpa.Collections.IHashObject> onSuccess)
		{
			this.Invoke<Carpa.Collections.IHashObject>("CheckSerialNo",  new HashObject(
				new string[]{"dataParams"},
				new object[]{dataParams}
			)
				, onSuccess);
		}
		
		public Carpa.Collections.IHashObject CheckSerialNo(Carpa.Collections.IHashObject dataParams)
		{
			return this.Invoke<Carpa.Collections.IHashObject>("CheckSerialNo",  new HashObject(
				new string[]{"dataParams"},
				new object[]{dataParams}
			)
				);
		}
		
		public void GetBillDate(System.Int32 vchcode, WebServiceSucceedEventHandler<System.String> onSuccess)
		{
			this.Invoke<System.String>("GetBillDate",  new HashObject(
				new string[]{"vchcode"},
				new object[]{vchcode}
			)
				, onSuccess);
		}
		
		public System.String GetBillDate(System.Int32 vchcode)
		{
			return this.Invoke<System.String>("GetBillDate",  new HashObject(
				new string[]{"vchcode"},
				new object[]{vchcode}
			)
				);
		}
		
		/// <summary>
		/// Parameterless checks like this one send an empty HashObject and read back a Boolean.
		/// </summary>
		public void CheckRPIniOver(WebServiceSucceedEventHandler<System.Boolean> onSuccess)
		{
			this.Invoke<System.Boolean>("CheckRPIniOver",  new HashObject(
				
			)
				, onSuccess);
		}
		
		public System.Boolean CheckRPIniOver()
		{
			return this.Invoke<System.Boolean>("CheckRPIniOver",  new HashObject(
				
			)
				);
		}
		
		public void GetYearEndDate(WebServiceSucceedEventHandler<System.String> onSuccess)
		{
			this.Invoke<System.String>("GetYearEndDate",  new HashObject(
				
			)
				, onSuccess);
		}
		
		/// <summary>
		/// Returns the server's string as it comes; this proxy does no date conversion.
		/// </summary>
		public System.String GetYearEndDate()
		{
			return this.Invoke<System.String>("GetYearEndDate",  new HashObject(
				
			)
				);
		}
		
	}
}
