/*
 * Triggers RPUnSettle on the server with an empty HashObject, so the request carries no arguments;
 * onSuccess is the non-generic handler and gets no typed result.
 */
namespace IndustryTradeServer.GeneralManage.BusinessManage.Proxy
{
    using Carpa.Collections;
    using Carpa.Net;

    public class RPUnSettleServiceProxy : PageServiceProxy
    {
        public RPUnSettleServiceProxy() : base("IndustryTradeServer/IndustryTradeServer.GeneralManage.BusinessManage.RPUnSettleService.ajax")
        {
        }

        public void RPUnSettle(WebServiceSucceedEventHandler onSuccess)
        {
            base.Invoke("RPUnSettle", new HashObject(), onSuccess, null);
        }
    }
}
