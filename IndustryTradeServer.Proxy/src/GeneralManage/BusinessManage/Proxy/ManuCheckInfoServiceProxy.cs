/*
 * Binds a page proxy to one service path and adds no members, so callers use only what
 * PageServiceProxy provides.
 */
namespace IndustryTradeServer.GeneralManage.BusinessManage.Proxy
{
    using Carpa.Net;
    using Carpa.Collections;


    public class ManuCheckInfoServiceProxy : PageServiceProxy
    {
        public ManuCheckInfoServiceProxy()
            : base("IndustryTradeServer/IndustryTradeServer.GeneralManage.BusinessManage.ManuCheckInfoService.ajax")
        {
        }
    }
}
