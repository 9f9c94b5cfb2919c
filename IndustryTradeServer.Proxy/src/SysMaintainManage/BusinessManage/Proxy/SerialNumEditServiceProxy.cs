/*
 * Proxy that sends one IHashObject of serial-number data to SaveSerialNumber and gets an int back
 * asynchronously.
 */
using Carpa.Net;
using Carpa.Collections;

namespace IndustryTradeServer.SysMaintainManage.BusinessManage.Proxy
{
    public class SerialNumEditServiceProxy : PageServiceProxy
    {
        public SerialNumEditServiceProxy()
            : base("IndustryTradeServer/IndustryTradeServer.SysMaintainManage.BusinessManage.SerialNumEditService.ajax") { }

        public void SaveSerialNumber( IHashObject param, WebServiceSucceedEventHandler<int> onSuccess )
        {
            // The caller's IHashObject is nested under the single key "param" rather than used as
            // the argument map itself.
            base.Invoke<int>("SaveSerialNumber", new HashObject( new string[]{ "param" },new object[]{ param } ), onSuccess, null);
        }
    }
}
