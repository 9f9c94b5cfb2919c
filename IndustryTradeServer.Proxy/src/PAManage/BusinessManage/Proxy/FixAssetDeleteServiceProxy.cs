/*
 * Forwards many small calls to one .ajax service path. Every call comes as a pair: the overload
 * that takes a handler passes it to Invoke and returns void, and the other returns Invoke's result
 * directly. Both members of a pair build the same HashObject from parallel key and value arrays,
 * and parameterless calls send an empty one. Argument types differ between calls that look alike:
 * NoPrice and isNoDec take string ids, while CheckZJFSExist, CheckZJFSUpdate, GetFix and
 * ChecklvoucherID take int ids.
 */
using System;

using Carpa.Collections;
using Carpa.Net;

namespace IndustryTradeServer.PAManage.BusinessManage.Proxy
{
	public class FixAssetDeleteServiceProxy:PageServiceProxy
	{
	   public FixAssetDeleteServiceProxy()
		   :base("IndustryTradeServer/IndustryTradeServer.PAManage.BusinessManage.FixAssetDeleteService.ajax")
		{
		}
			
	
		
		/// <summary>
		/// id is sent as a string here, unlike the int ids of the later lookups, so a caller
		/// holding an int must convert it first.
		/// </summary>
		public void NoPrice(String id, WebServiceSucceedEventHandler<System.Boolean> onSuccess)
		{
			this.Invoke<System.Boolean>("NoPrice",  new HashObject(
				new string[]{"id"},
				new object[]{id}
			)
				, onSuccess);
		}
		
		public System.Boolean NoPrice(String id)
		{
			return this.Invoke<System.Boolean>("NoPrice",  new HashObject(
				new string[]{"id"},
				new object[]{id}
			)
				);
		}
		
		/// <summary>
		/// Despite the is prefix, the reply is read as an int, not a Boolean.
		/// </summary>
		public void isNoDec(String id, WebServiceSucceedEventHandler<System.Int32> onSuccess)
		{
			this.Invoke<System.Int32>("isNoDec",  new HashObject(
				new string[]{"id"},
				new object[]{id}
			)
				, onSuccess);
		}
		
		public System.Int32 isNoDec(String id)
		{
			return this.Invoke<System.Int32>("isNoDec",  new HashObject(
				new string[]{"id"},
				new object[]{id}
			)
				);
		}
		
		/// <summary>
		/// GetCurrentPeriod and GetMaxPeriod both send no arguments and each reads back an int.
		/// </summary>
		public void GetCurrentPeriod(WebServiceSucceedEventHandler<System.Int32> onSuccess)
		{
			this.Invoke<System.Int32>("GetCurrentPeriod",  new HashObject(
				
			)
				, onSuccess);
		}
		
		public System.Int32 GetCurrentPeriod()
		{
			return this.Invoke<System.Int32>("GetCurrentPeriod",  new HashObject(
				
			)
				);
		}
		
		public void GetMaxPeriod(WebServiceSucceedEventHandler<System.Int32> onSuccess)
		{
			this.Invoke<System.Int32>("GetMaxPeriod",  new HashObject(
				
			)
				, onSuccess);
		}
		
		public System.Int32 GetMaxPeriod()
		{
			return this.Invoke<System.Int32>("GetMaxPeriod",  new HashObject(
				
			)
				);
		}
		
		/// <summary>
		/// The int goes under the key code, not id as in the neighbouring calls.
		/// </summary>
		public void GetDetail(System.Int32 code, WebServiceSucceedEventHandler<Carpa.Collections.IHashObject> onSuccess)
		{
			this.Invoke<Carpa.Collections.IHashObject>("GetDetail",  new HashObject(
				new string[]{"code"},
				new object[]{code}
			)
				, onSuccess);
		}
		
		public Carpa.Collections.IHashObject GetDetail(System.Int32 code)
		{
			return this.Invoke<Carpa.Collections.IHashObject>("GetDetail",  new HashObject(
				new string[]{"code"},
				new object[]{code}
			)
				);
		}
		
		/// <summary>
		/// CheckZJFSExist and CheckZJFSUpdate send identical argument sets, one int under id; only
		/// the method name string differs.
		/// </summary>
		public void CheckZJFSExist(System.Int32 id, WebServiceSucceedEventHandler<System.Boolean> onSuccess)
		{
			this.Invoke<System.Boolean>("CheckZJFSExist",  new HashObject(
				new string[]{"id"},
				new object[]{id}
			)
				, onSuccess);
		}
		
		public System.Boolean CheckZJFSExist(System.Int32 id)
		{
			return this.Invoke<System.Boolean>("CheckZJFSExist",  new HashObject(
				new string[]{"id"},
				new object[]{id}
			)
				);
		}
		
		public void CheckZJFSUpdate(System.Int32 id, WebServiceSucceedEventHandler<System.Boolean> onSuccess)
		{
			this.Invoke<System.Boolean>("CheckZJFSUpdate",  new HashObject(
				new string[]{"id"},
				new object[]{id}
			)
				, onSuccess);
		}
		
		public System.Boolean CheckZJFSUpdate(System.Int32 id)
		{
			return this.Invoke<System.Boolean>("CheckZJFSUpdate",  new HashObject(
				new string[]{"id"},
				new object[]{id}
			)
				);
		}
		
		/// <summary>
		/// Sends one int period and reads the whole reply as a single IHashObject.
		/// </summary>
		public void PeriodToBeginAndEndDate(System.Int32 period, WebServiceSucceedEventHandler<Carpa.Collections.IHashObject> onSuccess)
		{
			this.Invoke<Carpa.Collections.IHashObject>("PeriodToBeginAndEndDate",  new HashObject(
				new string[]{"period"},
				new object[]{period}
			)
				, onSuccess);
		}
		
		public Carpa.Collections.IHashObject PeriodToBeginAndEndDate(System.Int32 period)
		{
			return this.Invoke<Carpa.Collections.IHashObject>("PeriodToBeginAndEndDate",  new HashObject(
				new string[]{"period"},
				new object[]{period}
			)
				);
		}
		
		/// <summary>
		/// Sends the same key and type as CheckZJFSExist but reads the reply as an IHashObject.
		/// </summary>
		public void GetFix(System.Int32 id, WebServiceSucceedEventHandler<Carpa.Collections.IHashObject> onSuccess)
		{
			this.Invoke<Carpa.Collections.IHashObject>("GetFix",  new HashObject(
				new string[]{"id"},
				new object[]{id}
			)
				, onSuccess);
		}
		
		public Carpa.Collections.IHashObject GetFix(System.Int32 id)
		{
			return this.Invoke<Carpa.Collections.IHashObject>("GetFix",  new HashObject(
				new string[]{"id"},
				new object[]{id}
			)
				);
		}
		
		public void CheckVouLimit(WebServiceSucceedEventHandler<System.Boolean> onSuccess)
		{
			this.Invoke<System.Boolean>("CheckVouLimit",  new HashObject(
				
			)
				, onSuccess);
		}
		
		public System.Boolean CheckVouLimit()
		{
			return this.Invoke<System.Boolean>("CheckVouLimit",  new HashObject(
				
			)
				);
		}
		
		/// <summary>
		/// The method name string is sent exactly as spelled, ChecklvoucherID, so any change to its
		/// spelling changes which method Invoke is asked to run.
		/// </summary>
		public void ChecklvoucherID(System.Int32 id, WebServiceSucceedEventHandler<System.Int32> onSuccess)
		{
			this.Invoke<System.Int32>("ChecklvoucherID",  new HashObject(
				new string[]{"id"},
				new object[]{id}
			)
				, onSuccess);
		}
		
		public System.Int32 ChecklvoucherID(System.Int32 id)
		{
			return this.Invoke<System.Int32>("ChecklvoucherID",  new HashObject(
				new string[]{"id"},
				new object[]{id}
			)
				);
		}
		
		/// <summary>
		/// The login date comes back as a string; no date type is produced here.
		/// </summary>
		public void GetloginDate(WebServiceSucceedEventHandler<System.String> onSuccess)
		{
			this.Invoke<System.String>("GetloginDate",  new HashObject(
				
			)
				, onSuccess);
		}
		
		public System.String GetloginDate()
		{
			return this.Invoke<System.String>("GetloginDate",  new HashObject(
				
			)
				);
		}
		
		/// <summary>
		/// Uses the non-generic Invoke and handler, so onSuccess gets no typed result; formdata is
		/// passed whole under one key.
		/// </summary>
		public void BeLessAddAndUpdate(Carpa.Collections.IHashObject formdata, WebServiceSucceedEventHandler onSuccess)
		{
			this.Invoke("BeLessAddAndUpdate",  new HashObject(
				new string[]{"formdata"},
				new object[]{formdata}
			)
				, onSuccess);
		}
		
		/// <summary>
		/// Returns void and takes no callback, so the caller gets nothing back from this call.
		/// </summary>
		public void BeLessAddAndUpdate(Carpa.Collections.IHashObject formdata)
		{
			this.Invoke("BeLessAddAndUpdate",  new HashObject(
				new string[]{"formdata"},
				new object[]{formdata}
			)
				);
		}
		
		/// <summary>
		/// Sends its int argument under the key i and reads the reply as an IHashObject.
		/// </summary>
		public void GetDtypeName(System.Int32 i, WebServiceSucceedEventHandler<Carpa.Collections.IHashObject> onSuccess)
		{
			this.Invoke<Carpa.Collections.IHashObject>("GetDtypeName",  new HashObject(
				new string[]{"i"},
				new object[]{i}
			)
				, onSuccess);
		}
		
		public Carpa.Collections.IHashObject GetDtypeName(System.Int32 i)
		{
			return this.Invoke<Carpa.Collections.IHashObject>("GetDtypeName",  new HashObject(
				new string[]{"i"},
				new object[]{i}
			)
				);
		}
		
		/// <summary>
		/// Uses the same single key i as GetDtypeName, but the reply is read as a string.
		/// </summary>
		public void GetEtypeID(System.Int32 i, WebServiceSucceedEventHandler<System.String> onSuccess)
		{
			this.Invoke<System.String>("GetEtypeID",  new HashObject(
				new string[]{"i"},
				new object[]{i}
			)
				, onSuccess);
		}
		
		public System.String GetEtypeID(System.Int32 i)
		{
			return this.Invoke<System.String>("GetEtypeID",  new HashObject(
				new string[]{"i"},
				new object[]{i}
			)
				);
		}
		
	}
}
