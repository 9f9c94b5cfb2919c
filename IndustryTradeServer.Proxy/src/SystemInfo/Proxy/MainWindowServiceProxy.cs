/*
 * Proxy that sends a function number funNo to GetLimit and gets a bool back, either through a
 * callback or as a blocking call.
 */
using Carpa.Net;
using Carpa.Collections;

namespace IndustryTradeServer.SystemInfo.Proxy
{
    public class MainWindowServiceProxy : PageServiceProxy
    {
        public MainWindowServiceProxy()
            : base("IndustryTradeServer/IndustryTradeServer.SystemInfo.MainWindowService.ajax") { }

        public void GetLimit( int funNo, WebServiceSucceedEventHandler<bool> onSuccess )
        {
            // funNo is boxed as an int under the key "funNo".
            base.Invoke<bool>("GetLimit", new HashObject( new string[]{ "funNo" },new object[]{ funNo } ), onSuccess, null);
        }

        public bool GetLimit( int funNo )
        {
            // The blocking form builds the same HashObject as the callback overload and returns
            // the bool from Invoke directly.
            return base.Invoke<bool>("GetLimit", new HashObject( new string[]{ "funNo" },new object[]{ funNo } ));
        }
    }
}
