/*
 * Binds a detail-report proxy to the server path of the initial subcontract material detail
 * service and adds no operations of its own.
 */
using Carpa.Collections;
using Carpa.Net;

namespace IndustryTradeServer.StockManage.Report.Proxy
{
    public class IniSubcontractMaterialDetailServiceProxy : CommonServer.Report.Proxy.DetailReportParentServiceProxy
    {
        public IniSubcontractMaterialDetailServiceProxy()
            : base("IndustryTradeServer/IndustryTradeServer.StockManage.Report.IniSubcontractMaterialDetailService.ajax")
        { }
    }
}
