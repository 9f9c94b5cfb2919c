/*
 * Proxy with a single Save call that sends one IHashObject under the key "hash" and passes the int
 * result to onSuccess. There is no returning overload, so the result is only available through the
 * handler.
 */
using Carpa.Net;
using Carpa.Collections;
namespace IndustryTradeServer.SystemInfo.Proxy
{
    public class DalteLinAutoLogonConfigServiceProxy : PageServiceProxy
    {
        public DalteLinAutoLogonConfigServiceProxy()
            : base("IndustryTradeServer/IndustryTradeServer.SystemInfo.DalteLinAutoLogonConfigService.ajax")
        {

        }

        public void Save(IHashObject hash,WebServiceSucceedEventHandler<int> onSuccess)
        {
            this.Invoke<int>("Save",new HashObject(new string[]{"hash"},new object[]{hash}), onSuccess, null);
        }
    }
}
