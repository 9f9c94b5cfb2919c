/*
 * Calls the online-verification binding service. BindingDog sends two strings under the keys
 * "ADogNo" and "AVerificaCode" and gets back an IHashObject, either through onSuccess or as the
 * return value.
 */
using Carpa.Collections;
using Carpa.Net;
namespace CommonServer.OnlineVerify.Proxy
{
    public class BindingDogServiceProxy : PageServiceProxy
    {
        public BindingDogServiceProxy()
            : base("CommonServer/CommonServer.OnlineVerify.BindingDogService.ajax")
        {
        }
        /// <summary>
        /// 绑定Usb
        /// </summary>
        public void BindingDog(string ADogNo, string AVerificaCode, WebServiceSucceedEventHandler<IHashObject> onSuccess)
        {
            // Both strings are sent as given; the proxy performs no check on their format or
            // length before the call.
            this.Invoke<IHashObject>("BindingDog", new HashObject(new string[]{"ADogNo", "AVerificaCode"}, new object[]{ADogNo, AVerificaCode}), onSuccess);
        }
        /// <summary>
        /// 绑定Usb
        /// </summary>
        public IHashObject BindingDog(string ADogNo, string AVerificaCode)
        {
            return this.Invoke<IHashObject>("BindingDog", new HashObject(new string[]{"ADogNo", "AVerificaCode"}, new object[]{ADogNo, AVerificaCode}));
        }
    }
}
