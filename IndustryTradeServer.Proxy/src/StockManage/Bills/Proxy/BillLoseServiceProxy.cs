/*
 * Proxy for the stock loss bill service. It offers callback-only calls that load bill data from
 * other bills or from batch-build parameters. Each call packs its arguments by name into a
 * HashObject for the inherited Invoke.
 */
using CommonServer.Bills.Proxy;
using Carpa.Collections;
using Carpa.Net;

namespace IndustryTradeServer.StockManage.Bills.Proxy
{
    public class BillLoseServiceProxy : BillParentServiceProxy
    {
        public BillLoseServiceProxy()
            : base("IndustryTradeServer/IndustryTradeServer.StockManage.Bills.BillLoseService.ajax")
        { }

        /// <summary>
        /// 根据其他单据加载当前单据信息
        /// </summary>
        public void LoadOtherBill(int vchcode, int vchtype, int billtype, string dlyorders, WebServiceSucceedEventHandler<IHashObject> onSuccess)
        {
            // Same four keys and value order as the allot proxy's LoadOtherBill, sent to this
            // service's own endpoint.
            base.Invoke<IHashObject>("LoadOtherBill",
                new HashObject(new string[] { "vchcode", "vchtype", "billtype", "dlyorders" }, new object[] { vchcode, vchtype, billtype, dlyorders }),
                onSuccess, null);
        }

        /// <summary>
        /// 根据参数信息,加载批量生成的单据数据
        /// </summary>
        public void LoadBuildData(int sourcevchvode, int sourcevchtype, int dvchtype, WebServiceSucceedEventHandler<IHashObject> onSuccess)
        {
            // The third key here is "dvchtype", where the commission settle proxy's LoadBuildData
            // sends "invoiceType". The key lists are not interchangeable.
            base.Invoke<IHashObject>("LoadBuildData", new HashObject(new string[] { "sourcevchvode", "sourcevchtype", "dvchtype" },
                new object[] { sourcevchvode, sourcevchtype, dvchtype }),
                onSuccess, null);
        }
    }
}
