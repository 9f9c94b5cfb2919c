/*
 * Client-side wrapper that turns each call into a remote call on the service whose path the
 * constructor hands to the base class. Every method builds a HashObject whose keys are the
 * parameter names and whose values are the arguments in the same order, then calls the inherited
 * Invoke with the operation name. Methods taking an onSuccess handler get their result through it
 * and pass null as the last Invoke argument. The matching overloads without a handler return
 * Invoke's result directly. The class declares no fields, so all state lives in the base class.
 */
using System;
using System.Collections.Generic;
using Carpa.Net;
using Carpa.Collections;

namespace IndustryTradeServer.BuyManage.Report.Proxy
{
    public class BuyRejectNoticeServiceProxy : PageServiceProxy
    {
		/// <summary>
		/// The path goes to the base class unchanged, and the operations invoked below do not
		/// repeat it, so every one of them depends on this one string.
		/// </summary>
		public BuyRejectNoticeServiceProxy() : base("IndustryTradeServer/IndustryTradeServer.BuyManage.Report.BuyRejectNoticeService.ajax")
		{
		}

		public void GetDlyNdxReject(Int32 VchCode, WebServiceSucceedEventHandler<System.Collections.IList> onSuccess)
		{
			Invoke<System.Collections.IList>("GetDlyNdxReject", new HashObject(new String[] { "VchCode" }, new Object[] { VchCode }), onSuccess, null);
		}

		public void GetDlyRejectDetail(Int32 VchCode, WebServiceSucceedEventHandler<System.Collections.IList> onSuccess)
		{
			Invoke<System.Collections.IList>("GetDlyRejectDetail", new HashObject(new String[] { "VchCode" }, new Object[] { VchCode }), onSuccess, null);
		}

		public void CheckBillIsExits(Int32 VchCode, WebServiceSucceedEventHandler<Boolean> onSuccess)
		{
			Invoke<Boolean>("CheckBillIsExits", new HashObject(new String[] { "VchCode" }, new Object[] { VchCode }), onSuccess, null);
		}

		public Boolean CheckBillIsExits(Int32 VchCode)
		{
			return Invoke<Boolean>("CheckBillIsExits", new HashObject(new String[] { "VchCode" }, new Object[] { VchCode }));
		}

		public void CheckBillHasRights(Int32 VchCode, WebServiceSucceedEventHandler<Boolean> onSuccess)
		{
			Invoke<Boolean>("CheckBillHasRights", new HashObject(new String[] { "VchCode" }, new Object[] { VchCode }), onSuccess, null);
		}

		public Boolean CheckBillHasRights(Int32 VchCode)
		{
			return Invoke<Boolean>("CheckBillHasRights", new HashObject(new String[] { "VchCode" }, new Object[] { VchCode }));
		}

		/// <summary>
		/// Keys and values are paired by array position, so a new parameter needs its name and its
		/// value at the same index in both arrays. The two XML strings pass through unchecked.
		/// </summary>
		public void CheckRejectNotice(Int32 VchCode, Int32 FPubufts, String TitleXml, String DetailXml, WebServiceSucceedEventHandler<System.Collections.IList> onSuccess)
		{
			Invoke<System.Collections.IList>("CheckRejectNotice", new HashObject(new String[] { "VchCode", "FPubufts", "TitleXml", "DetailXml" }, new Object[] { VchCode, FPubufts, TitleXml, DetailXml }), onSuccess, null);
		}

		public System.Collections.IList CheckRejectNotice(Int32 VchCode, Int32 FPubufts, String TitleXml, String DetailXml)
		{
			return Invoke<System.Collections.IList>("CheckRejectNotice", new HashObject(new String[] { "VchCode", "FPubufts", "TitleXml", "DetailXml" }, new Object[] { VchCode, FPubufts, TitleXml, DetailXml }));
		}

		/// <summary>
		/// This key is spelled "Vchcode", while the other calls send "VchCode". Each key is sent
		/// exactly as written, so keep it matching the remote parameter.
		/// </summary>
		public void DelRejectNotice(Int32 Vchcode, WebServiceSucceedEventHandler onSuccess)
		{
			Invoke("DelRejectNotice", new HashObject(new String[] { "Vchcode" }, new Object[] { Vchcode }), onSuccess, null);
		}

		/// <summary>
		/// The Int32 result from SaveData comes back only through onSuccess, because SaveData has
		/// no blocking overload.
		/// </summary>
		public void SaveData(Int32 FVchCode, String BillDate, String TitleXml, String DetailXml, WebServiceSucceedEventHandler<Int32> onSuccess)
		{
			Invoke<Int32>("SaveData", new HashObject(new String[] { "FVchCode", "BillDate", "TitleXml", "DetailXml" }, new Object[] { FVchCode, BillDate, TitleXml, DetailXml }), onSuccess, null);
		}

		public void GetDefaultDepartMent(String etypeId, WebServiceSucceedEventHandler<IHashObject> onSuccess)
		{
			Invoke<IHashObject>("GetDefaultDepartMent", new HashObject(new String[] { "etypeId" }, new Object[] { etypeId }), onSuccess, null);
		}

		public IHashObject GetDefaultDepartMent(String etypeId)
		{
			return Invoke<IHashObject>("GetDefaultDepartMent", new HashObject(new String[] { "etypeId" }, new Object[] { etypeId }));
		}
	}
}
