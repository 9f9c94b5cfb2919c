/*
 * Binds a detail-report proxy to the PleaseBuyReportService endpoint, adding nothing beyond the
 * path given to its base constructor.
 */
using CommonServer.Report.Proxy;


namespace IndustryTradeServer.BuyManage.Report.Proxy {

    public class PleaseBuyReportServiceProxy  : DetailReportParentServiceProxy {
        public PleaseBuyReportServiceProxy() : base("IndustryTradeServer/IndustryTradeServer.BuyManage.Report.PleaseBuyReportService.ajax") { }
    }
}
