// Proxy Source File Of StockSerialNumRoamService.ajax

namespace IndustryTradeServer.StockManage.Report.Proxy {
    using Carpa.Collections;
    using Carpa.Net;

    /// <summary>
    /// Adds nothing of its own: the constructor only binds the inherited
    /// DetailReportParentServiceProxy members to this service path.
    /// </summary>
    public class StockSerialNumRoamServiceProxy : CommonServer.Report.Proxy.DetailReportParentServiceProxy {

        public StockSerialNumRoamServiceProxy() : base("IndustryTradeServer/IndustryTradeServer.StockManage.Report.StockSerialNumRoamService.ajax") {
        }
    }
}
