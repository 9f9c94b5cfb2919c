/*
 * Binds the adjustment report proxy to AdjustmentReportService.ajax; every operation comes from
 * FAManageServiceProxy.
 */
using IndustryTradeServer.FAManage.Common.Proxy;

namespace IndustryTradeServer.FAManage.Report.Proxy
{
    /// <summary>
    /// 作用：生成调整表的ServiceProxy
    /// </summary>
    public class AdjustmentReportServiceProxy:FAManageServiceProxy
    {
        public AdjustmentReportServiceProxy()
            : base("IndustryTradeServer/IndustryTradeServer.FAManage.Report.AdjustmentReportService.ajax")
        {

        }
    }
}
