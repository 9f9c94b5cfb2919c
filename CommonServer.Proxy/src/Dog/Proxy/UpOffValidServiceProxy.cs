/*
 * Proxy for the UpOffValidService .ajax path with two calls that each take only a callback.
 * GetVerifierFile sends an empty HashObject, and ValidateUpgradeCode sends the buffer string under
 * the key "buffer". Neither call has a returning overload, so results reach the caller only
 * through onSuccess.
 */
using Carpa.Collections;
using Carpa.Net;

namespace CommonServer.Dog.Proxy
{
    public class UpOffValidServiceProxy:PageServiceProxy
    {
        public UpOffValidServiceProxy()
            : base("CommonServer/CommonServer.Dog.UpOffValidService.ajax")
        {

        }

        public void GetVerifierFile(WebServiceSucceedEventHandler<IHashObject> onSuccess)
        {
            Invoke("GetVerifierFile", new HashObject(), onSuccess);
        }

        public void ValidateUpgradeCode(string buffer, WebServiceSucceedEventHandler<IHashObject> onSuccess)
        {
            var ps = new HashObject(new string[] { "buffer" }, new object[] { buffer });
            Invoke("ValidateUpgradeCode", ps, onSuccess);
        }
    }
}
