/*
 * Client proxy for the RegServerInfoService path with one read request and one write request, each
 * only in callback form. The read sends no arguments and hands an IHashObject to onSuccess. The
 * write nests the caller's hash object under the key param and uses the untyped callback.
 */
using System;
using Carpa.Net;
using Carpa.Collections;


namespace IndustryTradeServer.SystemInfo.Proxy
{
    public class RegServerInfoServiceProxy : PageServiceProxy
    {
        public RegServerInfoServiceProxy() : base ("IndustryTradeServer/IndustryTradeServer.SystemInfo.RegServerInfoService.ajax") {}

        public void GetInfoList(WebServiceSucceedEventHandler<Carpa.Collections.IHashObject> onSuccess)
        {
            Invoke<Carpa.Collections.IHashObject>("GetInfoList", new Carpa.Collections.HashObject(), onSuccess);
        }

        public void WriteData(IHashObject param, WebServiceSucceedEventHandler onSuccess)
        {
            Invoke("WriteData", new Carpa.Collections.HashObject(new String[] {"param" }, new object[] { param }), onSuccess);
        }
        
    }
}
