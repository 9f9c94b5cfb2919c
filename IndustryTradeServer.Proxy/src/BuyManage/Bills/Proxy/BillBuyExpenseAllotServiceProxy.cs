/*
 * Client proxy for the BillBuyExpenseAllotService path, built on the bill base proxy. Each call
 * packs its arguments into a HashObject and hands it, with a method name, to the inherited Invoke.
 * The IList result is delivered to onSuccess. One call sends the voucher codes as a plain string,
 * and the other sends codes and detail orders as hash objects.
 */
using System;
using System.Collections.Generic;
using Carpa.Net;
using Carpa.Collections;
using System.Collections;
using CommonServer.Bills.Proxy;


namespace IndustryTradeServer.BuyManage.Bills.Proxy
{
    public class BillBuyExpenseAllotServiceProxy : BillParentServiceProxy
    {
        public BillBuyExpenseAllotServiceProxy() : base ("IndustryTradeServer/IndustryTradeServer.BuyManage.Bills.BillBuyExpenseAllotService.ajax") {}

        public void LoadBuyFeeList(string vchcodes, WebServiceSucceedEventHandler<IList> onSuccess)
        {
            Invoke<IList>("LoadBuyFeeList", new Carpa.Collections.HashObject(new String[] {"vchcodes" }, new object[] { vchcodes }), onSuccess);
        }

        /// <summary>
        /// Both hash objects go in as values under their own keys, nested inside the outer
        /// HashObject rather than merged into it.
        /// </summary>
        public void LoadBuyOrInLibDetail(IHashObject vchcodes, IHashObject dlyorders, WebServiceSucceedEventHandler<IList> onSuccess)
        {
            Invoke<IList>("LoadBuyOrInLibDetail", new Carpa.Collections.HashObject(new String[] {"vchcodes", "dlyorders" }, new object[] { vchcodes, dlyorders }), onSuccess);
        }
        
    }
}
