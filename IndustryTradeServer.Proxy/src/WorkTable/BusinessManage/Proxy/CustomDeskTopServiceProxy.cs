/*
 * Client proxy for the CustomDeskTopService endpoint with one callback call that takes no
 * arguments and returns a list.
 */
using Carpa.Net;
using Carpa.Collections;
using System.Collections;

namespace  IndustryTradeServer.WorkTable.BusinessManage.Proxy
{
    public class CustomDeskTopServiceProxy : PageServiceProxy
    {
        public CustomDeskTopServiceProxy() : base("IndustryTradeServer/IndustryTradeServer.WorkTable.BusinessManage.CustomDeskTopService.ajax")
        {
            
        }
        public void GetDeskTop(WebServiceSucceedEventHandler<IList> onSuccess)
        {
            // An empty HashObject is sent, and the reply reaches onSuccess as an IList.
            Invoke<IList>("GetDeskTop", new HashObject(),onSuccess);
        }
    }
}
