/*
 * Proxy that only binds its base class to the main-windows service path and adds no methods of its
 * own.
 */
using Carpa.Net;
using Carpa.Collections;
namespace IndustryTradeServer.SystemInfo.Proxy
{
    public class GraspMainWindowsServiceProxy : PageServiceProxy
    {
        public GraspMainWindowsServiceProxy()
            : base("IndustryTradeServer/IndustryTradeServer.SystemInfo.GraspMainWindowsService.ajax")
        {

        }
    }
}
