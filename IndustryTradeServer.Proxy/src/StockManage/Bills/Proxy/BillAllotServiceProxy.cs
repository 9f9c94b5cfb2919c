/*
 * Proxy for the stock allot bill service. Each call packs its arguments by name into a HashObject
 * and forwards them through the inherited Invoke. LoadOtherBill and LoadBuildBill send the same
 * four keys to different remote methods. GetTemplateList comes in callback and blocking forms that
 * return an IList.
 */
using System.Collections;
using System.Collections.Generic;
using CommonServer.Bills.Proxy;
using Carpa.Collections;
using Carpa.Net;

namespace IndustryTradeServer.StockManage.Bills.Proxy
{
    public class BillAllotServiceProxy : BillParentServiceProxy
    {
        public BillAllotServiceProxy()
            : base("IndustryTradeServer/IndustryTradeServer.StockManage.Bills.BillAllotService.ajax")
        { }

        /// <summary>
        /// 根据其他单据加载当前单据信息
        /// </summary>
        public void LoadOtherBill(int vchcode, int vchtype, int billtype, string dlyorders, WebServiceSucceedEventHandler<IHashObject> onSuccess)
        {
            // vchcode, vchtype and billtype go as ints and dlyorders as a string. Their key order
            // must match the value order.
            base.Invoke<IHashObject>("LoadOtherBill",
                new HashObject(new string[] { "vchcode", "vchtype", "billtype", "dlyorders" }, new object[] { vchcode, vchtype, billtype, dlyorders }),
                onSuccess, null);
        }

        public void LoadBuildBill(int vchcode, int vchtype, int billtype, string dlyorders, WebServiceSucceedEventHandler<IHashObject> onSuccess)
        {
            // Same key set as LoadOtherBill; only the remote method name differs, so the two are
            // easy to mix up when editing.
            base.Invoke<IHashObject>("LoadBuildBill",
                new HashObject(new string[] { "vchcode", "vchtype", "billtype", "dlyorders" }, new object[] { vchcode, vchtype, billtype, dlyorders }),
                onSuccess, null);
        }

        public void GetTemplateList(int vchtype, string billData, string ktypeId, double AQty, int tempId, WebServiceSucceedEventHandler<IList> onSuccess)
        {
            // AQty is a double and is boxed into the value array with the ints and strings.
            base.Invoke<IList>("GetTemplateList", new HashObject(new string[] { "vchtype", "billData", "ktypeId", "AQty", "tempId" },
                new object[] { vchtype, billData, ktypeId, AQty, tempId }), onSuccess, null);
        }

        public IList GetTemplateList(int vchtype, string billData, string ktypeId, double AQty, int tempId)
        {
            // Blocking twin of the callback overload, with the same keys in the same order.
            return base.Invoke<IList>("GetTemplateList", new HashObject(new string[] { "vchtype", "billData", "ktypeId", "AQty", "tempId" },
                new object[] { vchtype, billData, ktypeId, AQty, tempId }));
        }

    }
}
