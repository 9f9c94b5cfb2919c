/*
 * Binds the multi-column balance query proxy to its .ajax path. All query operations come from
 * AssReportQueryParentServiceProxy unchanged.
 */
using IndustryTradeServer.FAManage.Report.AssReport.Proxy;

namespace IndustryTradeServer.FAManage.Report.AssReport.MtypeReport.Proxy
{
    /// <summary>
    /// 作用：按物料多栏账服务的 Proxy
    /// </summary>
    public class MtypeMutilColBalanceQueryServiceProxy : AssReportQueryParentServiceProxy       
    {
        public MtypeMutilColBalanceQueryServiceProxy()
             : base("IndustryTradeServer/IndustryTradeServer.FAManage.Report.AssReport.MtypeReport.MtypeMutilColBalanceQueryService.ajax")
        {
        }
    }
}
