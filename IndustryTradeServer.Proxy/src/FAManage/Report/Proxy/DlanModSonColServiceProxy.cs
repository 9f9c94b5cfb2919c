/*
 * Binds a proxy to the remote DlanModSonColService path and declares no methods of its own.
 */
namespace IndustryTradeServer.FAManage.Report.Proxy
{
    using Carpa.Collections;
    using Carpa.Net;
    
    public class DlanModSonColServiceProxy : PageServiceProxy
    {
        public DlanModSonColServiceProxy()
            : base("IndustryTradeServer/IndustryTradeServer.FAManage.Report.DlanModSonColService.ajax")
        {
        }
    }
}
