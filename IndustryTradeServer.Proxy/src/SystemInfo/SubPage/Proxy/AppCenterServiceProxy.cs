/*
 * Calls the remote GetAppCenterAttribute operation with an empty HashObject and hands the returned
 * IList to the caller's callback; it is the only operation this proxy exposes.
 */
using System.Collections;
using Carpa.Collections;
namespace IndustryTradeServer.SystemInfo.SubPage.Proxy
{
    public class AppCenterServiceProxy:Carpa.Net.PageServiceProxy
    {
        public AppCenterServiceProxy() : base("IndustryTradeServer/IndustryTradeServer.SystemInfo.SubPage.AppCenterService.ajax") { }
        public void GetAppCenterAttribute(Carpa.Net.WebServiceSucceedEventHandler<IList> onSuccess)
        {
            this.Invoke<IList>("GetAppCenterAttribute", new Carpa.Collections.HashObject(), onSuccess);
        }
    }
}
