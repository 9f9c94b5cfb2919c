/*
 * Proxy that reads a virtual store configuration as an int array and writes it back from a list,
 * both asynchronously.
 */
using Carpa.Net;
using Carpa.Collections;

namespace IndustryTradeServer.StockManage.Report.Proxy
{
    public class VirtualStoreConfigServiceProxy : PageServiceProxy
    {
        public VirtualStoreConfigServiceProxy()
            : base("IndustryTradeServer/IndustryTradeServer.StockManage.Report.VirtualStoreConfigService.ajax") { }

        public void GetVirtualStoreConfig( WebServiceSucceedEventHandler<int[]> onSuccess )
        {
            // Takes no arguments, and the reply is typed as int[].
            base.Invoke<int[]>("GetVirtualStoreConfig", new HashObject(), onSuccess, null);
        }

        public void UpdateVirtualStoreConfig( System.Collections.IList list, WebServiceSucceedEventHandler onSuccess )
        {
            // The list goes as one value under "list" through the non-generic Invoke, so the
            // handler gets no typed result.
            base.Invoke("UpdateVirtualStoreConfig", new HashObject( new string[]{ "list" },new object[]{ list } ), onSuccess, null);
        }
    }
}
