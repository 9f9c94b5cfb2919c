/*
 * Proxy for the RecordationNewService path with two operations. Each has a callback overload and a
 * blocking overload, and both return an IHashObject. Both operations take a start date and an end
 * date as strings plus the Int32 values lSNumber and lENumber. They differ only in the fifth
 * argument and its key.
 */
using System;
using Carpa.Net;
using Carpa.Collections;

namespace IndustryTradeServer.FAManage.BusinessManage.Proxy
{
    public class RecordationNewServiceProxy : IndustryTradeServer.FAManage.Common.Proxy.FAManageServiceProxy
    {
		public RecordationNewServiceProxy() : base("IndustryTradeServer/IndustryTradeServer.FAManage.BusinessManage.RecordationNewService.ajax")
		{
		}

		/// <summary>
		/// The fifth value is sent under the key "i2" exactly as named, so renaming the parameter
		/// must leave that key string intact.
		/// </summary>
		public void VoucherNoContinue(String StartDate, String EndDate, Int32 lSNumber, Int32 lENumber, Int32 i2, WebServiceSucceedEventHandler<IHashObject> onSuccess)
		{
			Invoke<IHashObject>("VoucherNoContinue", new HashObject(new String[] { "StartDate", "EndDate", "lSNumber", "lENumber", "i2" }, new Object[] { StartDate, EndDate, lSNumber, lENumber, i2 }), onSuccess, null);
		}

		public IHashObject VoucherNoContinue(String StartDate, String EndDate, Int32 lSNumber, Int32 lENumber, Int32 i2)
		{
			return Invoke<IHashObject>("VoucherNoContinue", new HashObject(new String[] { "StartDate", "EndDate", "lSNumber", "lENumber", "i2" }, new Object[] { StartDate, EndDate, lSNumber, lENumber, i2 }));
		}

		/// <summary>
		/// lVchCount takes the fifth slot that i2 fills above, so the two operations' maps differ
		/// only at the last index of both arrays.
		/// </summary>
		public void KeepAllAccounts(String StartDate, String EndDate, Int32 lSNumber, Int32 lENumber, Int32 lVchCount, WebServiceSucceedEventHandler<IHashObject> onSuccess)
		{
			Invoke<IHashObject>("KeepAllAccounts", new HashObject(new String[] { "StartDate", "EndDate", "lSNumber", "lENumber", "lVchCount" }, new Object[] { StartDate, EndDate, lSNumber, lENumber, lVchCount }), onSuccess, null);
		}

		public IHashObject KeepAllAccounts(String StartDate, String EndDate, Int32 lSNumber, Int32 lENumber, Int32 lVchCount)
		{
			return Invoke<IHashObject>("KeepAllAccounts", new HashObject(new String[] { "StartDate", "EndDate", "lSNumber", "lENumber", "lVchCount" }, new Object[] { StartDate, EndDate, lSNumber, lENumber, lVchCount }));
		}
	}
}
