/*
 * Client proxy for the BillBuyFeeListService path offering one lookup in two forms. The callback
 * overload passes its string result to onSuccess, while the other returns Invoke's string
 * directly.
 */
using System;
using Carpa.Net;
using Carpa.Collections;
using CommonServer.Bills.Proxy;


namespace IndustryTradeServer.BuyManage.Bills.Proxy
{
    public class BillBuyFeeListServiceProxy : BillParentServiceProxy
    {
        public BillBuyFeeListServiceProxy() : base ("IndustryTradeServer/IndustryTradeServer.BuyManage.Bills.BillBuyFeeListService.ajax") {}

        public void GetBtypeGatheringDate(string btypeId, string billdate, WebServiceSucceedEventHandler<string> onSuccess)
        {
            Invoke<string>("GetBtypeGatheringDate", new Carpa.Collections.HashObject(new String[] {"btypeId", "billdate" }, new object[] { btypeId, billdate }), onSuccess);
        }

        /// <summary>
        /// Synchronous counterpart of the overload above. The names and values are identical, so
        /// both forms send the same request.
        /// </summary>
        public string GetBtypeGatheringDate(string btypeId, string billdate)
        {
            return Invoke<string>("GetBtypeGatheringDate", new Carpa.Collections.HashObject(new String[] {"btypeId", "billdate" }, new object[] { btypeId, billdate }));
        }
        
    }
}
