/*
 * Proxy bound to the VchOrderStatBillDetailService path with no members of its own; all calls come
 * from DetailReportParentServiceProxy.
 */
using Carpa.Collections;
using Carpa.Net;
namespace IndustryTradeServer.SaleManage.Report.Proxy {
    public class VchOrderStatBillDetailServiceProxy:CommonServer.Report.Proxy.DetailReportParentServiceProxy {
         public VchOrderStatBillDetailServiceProxy()
        : base("IndustryTradeServer/IndustryTradeServer.SaleManage.Report.VchOrderStatBillDetailService.ajax") {
        }
    }
}
