/*
 * Proxy for the OnlineRegService .ajax path. SubmitRegister sends the data object together with
 * the isUpdate flag and reports only through its callback. GetRegisterInfo takes no arguments and
 * sends an empty HashObject, and it has both a callback form and a returning form.
 */
using Carpa.Collections;
using Carpa.Net;

namespace CommonServer.OnlineVerify.Proxy
{
    public class OnlineRegServiceProxy:PageServiceProxy
    {
        public OnlineRegServiceProxy()
            : base("CommonServer/CommonServer.OnlineVerify.OnlineRegService.ajax")
        {

        }

        public void SubmitRegister(IHashObject data, bool isUpdate, WebServiceSucceedEventHandler<IHashObject> onSuccess)
        {
            var ps = new HashObject(new string[] { "data", "isUpdate" }, new object[] { data, isUpdate });
            Invoke("SubmitRegister", ps, onSuccess);
        }

        public void GetRegisterInfo(WebServiceSucceedEventHandler<IHashObject> onSuccess)
        {
            Invoke("GetRegisterInfo", new HashObject(), onSuccess);
        }

        public IHashObject GetRegisterInfo()
        {
            return Invoke<IHashObject>("GetRegisterInfo", new HashObject());
        }
    }
}
