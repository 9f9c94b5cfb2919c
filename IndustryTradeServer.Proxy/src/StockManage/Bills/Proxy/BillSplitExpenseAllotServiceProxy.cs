/*
 * Proxy for the BillSplitExpenseAllotService path on BillParentServiceProxy, adding one
 * handler-only call that returns a list.
 */
using System.Collections;
using System.Collections.Generic;
using Carpa.Collections;
using Carpa.Net;


namespace IndustryTradeServer.StockManage.Bills.Proxy
{
    public class BillSplitExpenseAllotServiceProxy : CommonServer.Bills.Proxy.BillParentServiceProxy
    {
        public BillSplitExpenseAllotServiceProxy()
            : base("IndustryTradeServer/IndustryTradeServer.StockManage.Bills.BillSplitExpenseAllotService.ajax")
        {
			
        }

		/// <summary>
		/// vchcodeList and dlyorderList are each sent as a single string rather than a collection,
		/// paired by position with their keys; the result arrives as a non-generic IList.
		/// </summary>
		public void LoadProduceCheckAcceptVchType (string vchcodeList, string dlyorderList, Carpa.Net.WebServiceSucceedEventHandler<System.Collections.IList> onSuccess)
		{
			this.Invoke<System.Collections.IList>("LoadProduceCheckAcceptVchType", (Carpa.Collections.IHashObject)new Carpa.Collections.HashObject(new string[]{"vchcodeList","dlyorderList"}, new object[]{vchcodeList,dlyorderList}), onSuccess, null);
		}

    }
}
