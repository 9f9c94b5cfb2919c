/*
 * Binds PageServiceProxy to the SelectGroupService path and declares no members, so only inherited
 * calls are available.
 */
namespace IndustryTradeServer.WorkTable.BusinessManage.Announcement.Proxy
{
    using Carpa.Collections;
    using Carpa.Net;

    public class SelectGroupServiceProxy : PageServiceProxy
    {
        public SelectGroupServiceProxy() : base("IndustryTradeServer/IndustryTradeServer.WorkTable.BusinessManage.Announcement.SelectGroupService.ajax")
        {
        }
    }
}
