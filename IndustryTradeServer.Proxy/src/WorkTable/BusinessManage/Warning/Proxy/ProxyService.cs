/*
 * Two warning proxies that add no members of their own. Each passes a different service address to
 * BaseWarningParentServiceProxy. All their behaviour therefore comes from that base class, and the
 * address decides which server-side warning service they reach.
 */
using Carpa.Collections;
using Carpa.Net;

namespace IndustryTradeServer.WorkTable.BusinessManage.Warning.Proxy
{
    /// <summary>
    /// 超储预警
    /// </summary>
    public class SCWarningServiceProxy : BaseWarningParentServiceProxy
    {
        public SCWarningServiceProxy()
            : base("IndustryTradeServer/IndustryTradeServer.WorkTable.BusinessManage.Warning.SCWarningService.ajax")
        {
        }
    }

    /// <summary>
    /// 零部件库存预警
    /// </summary>
    public class PartStockWarningServiceProxy : BaseWarningParentServiceProxy
    {
        public PartStockWarningServiceProxy()
            : base("IndustryTradeServer/IndustryTradeServer.WorkTable.BusinessManage.Warning.PartStockWarningService.ajax")
        {
        }
    }
}
