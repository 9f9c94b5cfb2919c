/*
 * Binds the inherited PageServiceProxy calls to the SystemManage service address and declares no
 * other members.
 */
using Carpa.Collections;
using Carpa.Net;

namespace IndustryTradeServer.SystemInfo.SubPage.Proxy
{
    public class SystemManageServiceProxy : PageServiceProxy
    {
        public SystemManageServiceProxy() : base("IndustryTradeServer/IndustryTradeServer.SystemInfo.SubPage.SystemManageService.ajax") { }
    }
}
