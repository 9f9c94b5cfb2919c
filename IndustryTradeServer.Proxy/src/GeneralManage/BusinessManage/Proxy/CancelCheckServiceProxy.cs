/*
 * Sends a cancel-check request: the caller's parameter object goes under the key "param", and
 * onSuccess, being the non-generic handler, receives no typed result; null is passed as the last
 * Invoke argument.
 */
namespace IndustryTradeServer.GeneralManage.BusinessManage.Proxy
{
    using Carpa.Collections;
    using Carpa.Net;

    public class CancelCheckServiceProxy : PageServiceProxy
    {
        public CancelCheckServiceProxy() : base("IndustryTradeServer/IndustryTradeServer.GeneralManage.BusinessManage.CancelCheckService.ajax")
        {
        }

        public void CancelCheck(IHashObject param, WebServiceSucceedEventHandler onSuccess)
        {
            base.Invoke("CancelCheck", new HashObject(new string[] { "param" }, new object[] { param }), onSuccess, null);
        }
    }
}
