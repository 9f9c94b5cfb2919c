/*
 * Proxies for two stock bill services, both built on BillParentServiceProxy and differing in their
 * service path and the remote calls they add. Each call names a remote method, packs its arguments
 * into a HashObject keyed by parameter name, and passes it to the inherited Invoke. Overloads with
 * a success handler deliver the reply through it, while those without one return the reply or
 * nothing.
 */
using Carpa.Net;
using Carpa.Collections;
using System.Collections;
using CommonServer.Bills.Proxy;

namespace IndustryTradeServer.StockManage.Bills.Proxy
{
    public class BillOutLibServiceProxy : BillParentServiceProxy
    {
        public BillOutLibServiceProxy()
            : base("IndustryTradeServer/IndustryTradeServer.StockManage.Bills.BillOutLibService.ajax")
        {
        }
        /// <summary>
        /// The reply arrives as an IHashObject in onSuccess;
        /// BillFactStockAllotServiceProxy.LoadOtherBill below sends the same four keys to its own
        /// service.
        /// </summary>
        public void LoadOtherBill(int vchcode, int vchtype, int billtype, string dlyorders, WebServiceSucceedEventHandler<IHashObject> onSuccess)
        {
            Invoke<IHashObject>("LoadOtherBill", new HashObject(new string[] { "vchcode", "vchtype", "billtype", "dlyorders" }, new object[] { vchcode, vchtype, billtype, dlyorders }), onSuccess, null);
        }

        public void GetTemplateList(int vchtype, string billData, string ktypeId, double AQty, int tempId, string btypeId, WebServiceSucceedEventHandler<IList> onSuccess)
        {
            Invoke<IList>("GetTemplateList", new HashObject(new string[] { "vchtype", "billData", "ktypeId", "AQty", "tempId", "btypeId" }, new object[] { vchtype, billData, ktypeId, AQty, tempId, btypeId }), onSuccess, null);
        }

        /// <summary>
        /// This sends the same request as the overload above but hands the list back as the return
        /// value instead of through a handler, so a change to the parameter list must be made in
        /// both.
        /// </summary>
        public IList GetTemplateList(int vchtype, string billData, string ktypeId, double AQty, int tempId, string btypeId)
        {
            return Invoke<IList>("GetTemplateList", new HashObject(new string[] { "vchtype", "billData", "ktypeId", "AQty", "tempId", "btypeId" }, new object[] { vchtype, billData, ktypeId, AQty, tempId, btypeId }));
        }

        public void CheckCostModified(int vchtype, int vchcode, bool cbSetCost, WebServiceSucceedEventHandler onSuccess)
        {
            Invoke("CheckCostModified", new HashObject(new string[] { "vchtype", "vchcode", "cbSetCost" }, new object[] { vchtype, vchcode, cbSetCost }), onSuccess, null);
        }

        /// <summary>
        /// Sends the same keys as the handler overload above but returns nothing, so a caller that
        /// needs to act when the call completes has to use that overload.
        /// </summary>
        public void CheckCostModified(int vchtype, int vchcode, bool cbSetCost)
        {
            Invoke("CheckCostModified", new HashObject(new string[] { "vchtype", "vchcode", "cbSetCost" }, new object[] { vchtype, vchcode, cbSetCost }));
        }

        /// <summary>
        /// The key "sourcevchvode" is sent exactly as spelled, so renaming the C# parameter must
        /// not change the string; unlike the allot proxy's LoadBuildData, this one also sends
        /// dvchtype.
        /// </summary>
        public void LoadBuildData(int sourcevchvode, int sourcevchtype, int dvchtype, WebServiceSucceedEventHandler<IHashObject> onSuccess)
        {
            Invoke<IHashObject>("LoadBuildData", new HashObject(new string[] { "sourcevchvode", "sourcevchtype", "dvchtype" }, new object[] { sourcevchvode, sourcevchtype, dvchtype }), onSuccess, null);
        }

    }
    public class BillFactStockAllotServiceProxy : BillParentServiceProxy
    {
        public BillFactStockAllotServiceProxy()
            : base("IndustryTradeServer/IndustryTradeServer.StockManage.Bills.BillFactStockAllotService.ajax")
        {
        }
        public void LoadOtherBill(int vchcode, int vchtype, int billtype, string dlyorders, WebServiceSucceedEventHandler<IHashObject> onSuccess)
        {
            Invoke<IHashObject>("LoadOtherBill", new HashObject(new string[] { "vchcode", "vchtype", "billtype", "dlyorders" }, new object[] { vchcode, vchtype, billtype, dlyorders }), onSuccess, null);
        }

        /// <summary>
        /// Sends only the two source keys, without the dvchtype that
        /// BillOutLibServiceProxy.LoadBuildData adds.
        /// </summary>
        public void LoadBuildData(int sourcevchvode, int sourcevchtype, WebServiceSucceedEventHandler<IHashObject> onSuccess)
        {
            Invoke<IHashObject>("LoadBuildData", new HashObject(new string[] { "sourcevchvode", "sourcevchtype" }, new object[] { sourcevchvode, sourcevchtype }), onSuccess, null);
        }

        public void GetToQty(int vchtype, int vchcode, int dlyorder, WebServiceSucceedEventHandler<double> onSuccess)
        {
            Invoke<double>("GetToQty", new HashObject(new string[] { "vchtype", "vchcode", "dlyorder" }, new object[] { vchtype, vchcode, dlyorder }), onSuccess, null);
        }

        /// <summary>
        /// This is the return-value twin of the handler GetToQty above: identical keys, but the
        /// double comes back to the caller directly.
        /// </summary>
        public double GetToQty(int vchtype, int vchcode, int dlyorder)
        {
            return Invoke<double>("GetToQty", new HashObject(new string[] { "vchtype", "vchcode", "dlyorder" }, new object[] { vchtype, vchcode, dlyorder }));
        }

    }
}
