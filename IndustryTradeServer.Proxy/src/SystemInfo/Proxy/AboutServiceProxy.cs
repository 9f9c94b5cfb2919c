/*
 * Client proxy for the AboutService path on the page base proxy, exposing one request in a
 * callback form and a returning form. Both forms send an empty HashObject and yield an
 * IHashObject.
 */
using Carpa.Net;
using Carpa.Collections;


namespace IndustryTradeServer.SystemInfo.Proxy
{
    public class AboutServiceProxy : PageServiceProxy
    {
        public AboutServiceProxy() : base ("IndustryTradeServer/IndustryTradeServer.SystemInfo.AboutService.ajax") {}

        public void GetDogInfo(WebServiceSucceedEventHandler<Carpa.Collections.IHashObject> onSuccess)
        {
            Invoke<Carpa.Collections.IHashObject>("GetDogInfo", new Carpa.Collections.HashObject(), onSuccess);
        }

        /// <summary>
        /// Returns Invoke's IHashObject directly instead of through a callback, from the same empty
        /// request.
        /// </summary>
        public Carpa.Collections.IHashObject GetDogInfo()
        {
            return Invoke<Carpa.Collections.IHashObject>("GetDogInfo", new Carpa.Collections.HashObject());
        }
        
    }
}
