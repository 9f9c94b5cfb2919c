/*
 * Proxy for the JZSYService path offering six operations. Each operation comes as a pair: one
 * overload delivers the result to onSuccess, and the other returns it after Invoke completes. Both
 * overloads in a pair send the same argument map. Operations with no parameters send an empty
 * HashObject.
 */
using System;
using Carpa.Net;
using Carpa.Collections;

namespace IndustryTradeServer.FAManage.BusinessManage.Proxy
{
    public class JZSYServiceProxy : IndustryTradeServer.FAManage.Common.Proxy.FAManageServiceProxy
    {
		public JZSYServiceProxy() : base("IndustryTradeServer/IndustryTradeServer.FAManage.BusinessManage.JZSYService.ajax")
		{
		}

		public void GetIsInit(WebServiceSucceedEventHandler<Boolean> onSuccess)
		{
			Invoke<Boolean>("GetIsInit", new HashObject(), onSuccess, null);
		}

		public Boolean GetIsInit()
		{
			return Invoke<Boolean>("GetIsInit", new HashObject());
		}

		/// <summary>
		/// UpdateSelected yields no value. The callback overload takes the non-generic handler, and
		/// the blocking overload just returns once Invoke finishes.
		/// </summary>
		public void UpdateSelected(String atypeId, Boolean selected, WebServiceSucceedEventHandler onSuccess)
		{
			Invoke("UpdateSelected", new HashObject(new String[] { "atypeId", "selected" }, new Object[] { atypeId, selected }), onSuccess, null);
		}

		public void UpdateSelected(String atypeId, Boolean selected)
		{
			Invoke("UpdateSelected", new HashObject(new String[] { "atypeId", "selected" }, new Object[] { atypeId, selected }));
		}

		public void P_CW_GetJZSYList(WebServiceSucceedEventHandler<IHashObject> onSuccess)
		{
			Invoke<IHashObject>("P_CW_GetJZSYList", new HashObject(), onSuccess, null);
		}

		public IHashObject P_CW_GetJZSYList()
		{
			return Invoke<IHashObject>("P_CW_GetJZSYList", new HashObject());
		}

		public void CheckJZSY(WebServiceSucceedEventHandler<IHashObject> onSuccess)
		{
			Invoke<IHashObject>("CheckJZSY", new HashObject(), onSuccess, null);
		}

		public IHashObject CheckJZSY()
		{
			return Invoke<IHashObject>("CheckJZSY", new HashObject());
		}

		/// <summary>
		/// atypeList is a caller-built IHashObject forwarded as is next to the Int32 makeVoucher.
		/// Both overloads pair the two keys with their values in the same order.
		/// </summary>
		public void JZSYRun(Int32 makeVoucher, IHashObject atypeList, WebServiceSucceedEventHandler<IHashObject> onSuccess)
		{
			Invoke<IHashObject>("JZSYRun", new HashObject(new String[] { "makeVoucher", "atypeList" }, new Object[] { makeVoucher, atypeList }), onSuccess, null);
		}

		public IHashObject JZSYRun(Int32 makeVoucher, IHashObject atypeList)
		{
			return Invoke<IHashObject>("JZSYRun", new HashObject(new String[] { "makeVoucher", "atypeList" }, new Object[] { makeVoucher, atypeList }));
		}

		/// <summary>
		/// Period goes out as an Int32 under the key "Period", and the Boolean reply is handed back
		/// unchanged.
		/// </summary>
		public void CheckPeriodIsCheckOut(Int32 Period, WebServiceSucceedEventHandler<Boolean> onSuccess)
		{
			Invoke<Boolean>("CheckPeriodIsCheckOut", new HashObject(new String[] { "Period" }, new Object[] { Period }), onSuccess, null);
		}

		public Boolean CheckPeriodIsCheckOut(Int32 Period)
		{
			return Invoke<Boolean>("CheckPeriodIsCheckOut", new HashObject(new String[] { "Period" }, new Object[] { Period }));
		}
	}
}
