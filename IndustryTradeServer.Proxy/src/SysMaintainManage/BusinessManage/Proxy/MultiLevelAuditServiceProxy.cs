/*
 * Binds a page proxy to the multi-level audit service path without adding any operations.
 */
using Carpa.Collections;
using Carpa.Net;

namespace IndustryTradeServer.SysMaintainManage.BusinessManage.Proxy
{
    public class MultiLevelAuditServiceProxy : PageServiceProxy
    {
        public MultiLevelAuditServiceProxy()
            : base("IndustryTradeServer/IndustryTradeServer.SysMaintainManage.BusinessManage.MultiLevelAuditService.ajax")
        { }
    }
}
