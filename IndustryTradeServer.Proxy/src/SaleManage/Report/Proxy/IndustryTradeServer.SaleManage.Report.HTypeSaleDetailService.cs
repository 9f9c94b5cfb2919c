/*
 * Binds DetailReportParentServiceProxy to a sales detail report endpoint, declaring no calls of
 * its own.
 */
using Carpa.Net;
using Carpa.Collections;
using CommonServer.Report.Proxy;
namespace IndustryTradeServer.SaleManage.Report.Proxy {
  public class HTypeSaleDetailServiceProxy : DetailReportParentServiceProxy {
    public HTypeSaleDetailServiceProxy() : base ("IndustryTradeServer/IndustryTradeServer.SaleManage.Report.HTypeSaleDetailService.ajax") {
    }
  }
}
