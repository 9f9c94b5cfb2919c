/*
 * Binds a proxy to the remote CalcService path and declares no methods beyond those of
 * PageServiceProxy.
 */
namespace IndustryTradeServer.FAManage.BusinessManage.Proxy
{
    using Carpa.Net;
    
    public class CalcServiceProxy : PageServiceProxy
    {
        public CalcServiceProxy()
            : base("IndustryTradeServer/IndustryTradeServer.FAManage.BusinessManage.CalcService.ajax")
        {
        }
    }
}
