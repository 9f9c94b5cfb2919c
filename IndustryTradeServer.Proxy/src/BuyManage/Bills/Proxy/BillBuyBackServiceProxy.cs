/*
 * Forwards bill calls to the .ajax service path given to the base constructor. Most calls come as
 * a pair: one overload passes a typed callback to Invoke and returns void, and the other returns
 * Invoke's result directly. Both members of a pair build the same HashObject from a key array and
 * a value array listed in the same order, so a key renamed in one overload must be renamed in the
 * other.
 */
using System;

using Carpa.Collections;
using Carpa.Net;

namespace IndustryTradeServer.BuyManage.Bills.Proxy
{
	public class BillBuyBackServiceProxy:CommonServer.Bills.Proxy.BillParentServiceProxy
	{
	   public BillBuyBackServiceProxy()
		   :base("IndustryTradeServer/IndustryTradeServer.BuyManage.Bills.BillBuyBackService.ajax")
		{
		}
			
	
		
		/// <summary>
		/// Callback-only: no overload returns the IHashObject directly.
		/// </summary>
		public void LoadBuyBill(System.Int32 vchtype,System.String dlyorders, WebServiceSucceedEventHandler<Carpa.Collections.IHashObject> onSuccess)
		{
			this.Invoke<Carpa.Collections.IHashObject>("LoadBuyBill",  new HashObject(
				new string[]{"vchtype","dlyorders"},
				new object[]{vchtype,dlyorders}
			)
				, onSuccess);
		}
		
		public void GetBtypeGatheringDate(String btypeId, String billdate, WebServiceSucceedEventHandler<System.String> onSuccess)
		{
			this.Invoke<System.String>("GetBtypeGatheringDate",  new HashObject(
				new string[]{"btypeId","billdate"},
				new object[]{btypeId,billdate}
			)
				, onSuccess);
		}
		
		/// <summary>
		/// Returns the string from Invoke instead of routing it through a handler; the arguments
		/// match the callback overload key for key.
		/// </summary>
		public System.String GetBtypeGatheringDate(String btypeId,String billdate)
		{
			return this.Invoke<System.String>("GetBtypeGatheringDate",  new HashObject(
				new string[]{"btypeId","billdate"},
				new object[]{btypeId,billdate}
			)
				);
		}
		
		/// <summary>
		/// Sends an empty HashObject, so the server method receives no arguments.
		/// </summary>
		public void CompareVchFormat(WebServiceSucceedEventHandler<System.Boolean> onSuccess)
		{
			this.Invoke<System.Boolean>("CompareVchFormat",  new HashObject(
				
			)
				, onSuccess);
		}
		
		public System.Boolean CompareVchFormat()
		{
			return this.Invoke<System.Boolean>("CompareVchFormat",  new HashObject(
				
			)
				);
		}
		
		/// <summary>
		/// The four keys keep the casing of the parameters, SourceVchCode and SourceVchType
		/// capitalised and dvchtype lowercase, and the strings are sent exactly as written.
		/// </summary>
		public void LoadBuildData(System.Int32 SourceVchCode,System.Int32 SourceVchType,System.Int32 dvchtype,
			System.Int32 cMode, WebServiceSucceedEventHandler<Carpa.Collections.IHashObject> onSuccess)
		{
			this.Invoke<Carpa.Collections.IHashObject>("LoadBuildData",  new HashObject(
				new string[]{"SourceVchCode","SourceVchType","dvchtype","cMode"},
				new object[]{SourceVchCode,SourceVchType,dvchtype,cMode}
			)
				, onSuccess);
		}
		
		public Carpa.Collections.IHashObject LoadBuildData(System.Int32 SourceVchCode,System.Int32 SourceVchType,
			System.Int32 dvchtype,System.Int32 cMode)
		{
			return this.Invoke<Carpa.Collections.IHashObject>("LoadBuildData",  new HashObject(
				new string[]{"SourceVchCode","SourceVchType","dvchtype","cMode"},
				new object[]{SourceVchCode,SourceVchType,dvchtype,cMode}
			)
				);
		}
		
		/// <summary>
		/// Uses the non-generic Invoke and handler, so no typed result value is passed back to
		/// onSuccess.
		/// </summary>
		public void CheckBeforeInvoice(System.Int32 vchtype,System.Int32 vchcode,System.Int32 mode,WebServiceSucceedEventHandler onSuccess)
		{
			this.Invoke("CheckBeforeInvoice",  new HashObject(
				new string[]{"vchtype","vchcode","mode"},
				new object[]{vchtype,vchcode,mode}
			)
				, onSuccess);
		}
		
		/// <summary>
		/// With no callback and a void return, this overload gives the caller nothing back from
		/// Invoke.
		/// </summary>
		public void CheckBeforeInvoice(System.Int32 vchtype,System.Int32 vchcode,System.Int32 mode)
		{
			this.Invoke("CheckBeforeInvoice",  new HashObject(
				new string[]{"vchtype","vchcode","mode"},
				new object[]{vchtype,vchcode,mode}
			)
				);
		}
		
	}
}
