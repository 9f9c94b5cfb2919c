// Proxy Source File Of IniWorkShopMaterialDetailService.ajax

namespace IndustryTradeServer.StockManage.Report.Proxy {
    using Carpa.Collections;
    using Carpa.Net;

    /// <summary>
    /// Adds no members beyond its constructor, so every callable operation comes from
    /// DetailReportParentServiceProxy, bound to the service path passed to base.
    /// </summary>
    public class IniWorkShopMaterialDetailServiceProxy : CommonServer.Report.Proxy.DetailReportParentServiceProxy {

        public IniWorkShopMaterialDetailServiceProxy() : base("IndustryTradeServer/IndustryTradeServer.StockManage.Report.IniWorkShopMaterialDetailService.ajax") {
        }
    }
}
