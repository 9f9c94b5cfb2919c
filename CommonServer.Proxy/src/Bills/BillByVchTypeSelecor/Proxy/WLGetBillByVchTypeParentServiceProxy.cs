/*
 * Abstract proxy base whose only operation is SaveSelectBillAdditional, sent to the path a derived
 * class supplies; it declares the same overload pair as the bill selector base, so proxies built
 * on either base offer that call.
 */
using System;

using Carpa.Net;
using Carpa.Collections;

namespace CommonServer.Bills.BillByVchTypeSelecor.Proxy {
    /// <summary>
    /// WLGetBillByVchTypeParentService的代理类
    /// </summary>
    public abstract class WLGetBillByVchTypeParentServiceProxy : PageServiceProxy {

        /// <summary>
        /// 构造函数
        /// </summary> 
        protected WLGetBillByVchTypeParentServiceProxy(string servicePath)
            : base(servicePath) { }


        public void SaveSelectBillAdditional(int vchtype, bool value, WebServiceSucceedEventHandler onSuccess) { base.Invoke("SaveSelectBillAdditional", new HashObject(new String[] { "vchtype", "value" }, vchtype, value), onSuccess, null); }

        public void SaveSelectBillAdditional(int vchtype, bool value) { base.Invoke("SaveSelectBillAdditional", new HashObject(new String[] { "vchtype", "value" }, vchtype, value)); }
    }


}
