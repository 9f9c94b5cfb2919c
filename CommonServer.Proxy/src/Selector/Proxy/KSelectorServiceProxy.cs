/*
 * Binds BaseSelectorServiceProxy to one fixed service path and adds GetSonData, which sends one
 * IHashObject and receives an IList through a callback.
 */
using System.Collections.Generic;
using Carpa.Net;
using Carpa.Collections;
using System.Collections;

namespace CommonServer.Selector.Proxy
{
    public class KSelectorServiceProxy: BaseSelectorServiceProxy
    {
        public KSelectorServiceProxy()
            : base("CommonServer/CommonServer.Selector.KSelectorService.ajax")
        {
        }

        public void GetSonData(IHashObject param, WebServiceSucceedEventHandler<IList> onSuccess)
        {
            // param is nested whole under the key "param"; the result reaches the caller only
            // through onSuccess.
            this.Invoke<IList>("GetSonData", new HashObject(new string[] { "param" }, new object[] { param }), onSuccess, null);
        } 
    }
}
