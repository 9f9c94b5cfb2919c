/*
 * Client-side proxy for the commission settlement bill service. Each method packs its arguments
 * into a HashObject and passes it, with a remote method name, to the inherited Invoke. Most
 * operations come in pairs that share a remote name and key set: one hands the result to a success
 * callback, the other returns it to the caller. The class holds no fields of its own.
 */
using CommonServer.Bills.Proxy;
using Carpa.Collections;
using Carpa.Net;

namespace IndustryTradeServer.SaleManage.Bills.Proxy
{
    public class BillCommissionSettleServiceProxy : BillParentServiceProxy
    {
        /// <summary>
        /// Hands BillParentServiceProxy the path of the server-side BillCommissionSettleService,
        /// the endpoint this class's Invoke calls are made through.
        /// </summary>
        public BillCommissionSettleServiceProxy()
            : base("IndustryTradeServer/IndustryTradeServer.SaleManage.Bills.BillCommissionSettleService.ajax")
        { }

        /// <summary>
        /// 根据其他单据加载当前单据信息
        /// </summary>
        public void LoadOtherBillData(string vchcodes, string dlyorders, WebServiceSucceedEventHandler<IHashObject> onSuccess)
        {
            // The key array and the value array are matched by position, so reordering or adding
            // to one without the other sends values under the wrong names. Only a success handler
            // is supplied; null fills the final argument.
            base.Invoke<IHashObject>("LoadOtherBillData",
                new HashObject(new string[] { "vchcodes", "dlyorders" }, new object[] { vchcodes, dlyorders }),
                onSuccess, null);
        }


        /// <summary>
        /// Callback form of the lookup below. Both overloads must keep the same remote name and
        /// keys, or the two paths will disagree.
        /// </summary>
        public void GetBtypeRaRpDateLimit(string btypeId, string settleBtypeId, string billdate, string arapSQL, WebServiceSucceedEventHandler<IHashObject> onSuccess)
        {
            // billdate and arapSQL are sent as the caller's strings, unchanged.
            base.Invoke<IHashObject>("GetBtypeRaRpDateLimit", new HashObject(new string[] { "btypeId", "settleBtypeId", "billdate", "arapSQL" },
                new object[] { btypeId, settleBtypeId, billdate, arapSQL }),
                onSuccess, null);
        }

        public IHashObject GetBtypeRaRpDateLimit(string btypeId, string settleBtypeId, string billdate, string arapSQL)
        {
            return base.Invoke<IHashObject>("GetBtypeRaRpDateLimit", new HashObject(new string[] { "btypeId", "settleBtypeId", "billdate", "arapSQL" },
                new object[] { btypeId, settleBtypeId, billdate, arapSQL }));
        }

        /// <summary>
        /// The result is typed as a string rather than a HashObject, so the callback receives the
        /// bare value.
        /// </summary>
        public void GetBtypeRpDate(string btypeId, string billdate, WebServiceSucceedEventHandler<string> onSuccess)
        {
            base.Invoke<string>("GetBtypeRpDate",
                new HashObject(new string[] { "btypeId", "billdate" }, new object[] { btypeId, billdate }),
                onSuccess, null);
        }

        public string GetBtypeRpDate(string btypeId, string billdate)
        {
            return base.Invoke<string>("GetBtypeRpDate",
                 new HashObject(new string[] { "btypeId", "billdate" }, new object[] { btypeId, billdate }));
        }



        /// <summary>
        /// 根据参数信息,加载批量生成的单据数据
        /// </summary>
        public void LoadBuildData(int sourcevchvode, int sourcevchtype, int invoiceType, WebServiceSucceedEventHandler<IHashObject> onSuccess)
        {
            // The key "sourcevchvode" is spelled as it stands. Changing it changes the name sent
            // with the value.
            base.Invoke<IHashObject>("LoadBuildData", new HashObject(new string[] { "sourcevchvode", "sourcevchtype", "invoiceType" },
                new object[] { sourcevchvode, sourcevchtype, invoiceType }),
                onSuccess, null);
        }

        /// <summary>
        /// 根据参数信息,加载批量生成的单据数据
        /// </summary>
        public IHashObject LoadBuildData(int sourcevchvode, int sourcevchtype, int invoiceType)
        {
            // Mirrors the callback overload above with identical keys, returning the IHashObject
            // directly.
            return base.Invoke<IHashObject>("LoadBuildData", new HashObject(new string[] { "sourcevchvode", "sourcevchtype", "invoiceType" },
                new object[] { sourcevchvode, sourcevchtype, invoiceType }));
        }

        public void CheckBeforeInvoice(int vchtype, int vchcode, int mode, WebServiceSucceedEventHandler onSuccess)
        {
            // Uses the non-generic Invoke and handler because no typed result is requested from
            // this remote method.
            base.Invoke("CheckBeforeInvoice",
                  new HashObject(new string[] { "vchtype", "vchcode", "mode" },
                      new object[] { vchtype, vchcode, mode }),
                      onSuccess, null);
        }

        public void CheckBeforeInvoice(int vchtype, int vchcode, int mode)
        {
            // Blocking form that takes no value back. The caller only learns that the call
            // finished.
            base.Invoke("CheckBeforeInvoice",
                  new HashObject(new string[] { "vchtype", "vchcode", "mode" },
                      new object[] { vchtype, vchcode, mode }));
        }
    }
}
