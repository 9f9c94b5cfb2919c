/*
 * Binds a gather-report proxy to the AreaSaleStatusQueryService endpoint, adding nothing but that
 * path.
 */
using CommonServer.Report.Proxy;


namespace IndustryTradeServer.SaleManage.Report.Proxy {

    public class AreaSaleStatusQueryServiceProxy  : GatherReportParentServiceProxy {
        public AreaSaleStatusQueryServiceProxy() : base("IndustryTradeServer/IndustryTradeServer.SaleManage.Report.AreaSaleStatusQueryService.ajax") { }

    }
}
