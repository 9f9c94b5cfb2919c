/*
 * Declares only a constructor, which binds the inherited PageServiceProxy members to this service
 * path.
 */
using Carpa.Net;

namespace IndustryTradeServer.PlugIn.Proxy
{
    /// <summary>
    /// 选择预警组 服务代理
    /// </summary>
    public class SelectGroupServiceProxy : PageServiceProxy
    {
        public SelectGroupServiceProxy() : base("IndustryTradeServer/IndustryTradeServer.PlugIn.SelectGroupService.ajax") { }




    }

}
