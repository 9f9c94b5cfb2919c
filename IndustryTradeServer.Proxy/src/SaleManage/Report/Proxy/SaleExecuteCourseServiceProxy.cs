/*
 * Report proxy with no calls of its own; it only binds the inherited
 * DetailReportParentServiceProxy behaviour to the SaleExecuteCourseService path.
 */
using Carpa.Net;
using CommonServer.Report.Proxy;
using Carpa.Collections;

namespace IndustryTradeServer.SaleManage.Report.Proxy
{
    public class SaleExecuteCourseServiceProxy : DetailReportParentServiceProxy
    {
        public SaleExecuteCourseServiceProxy()
            : base("IndustryTradeServer/IndustryTradeServer.SaleManage.Report.SaleExecuteCourseService.ajax") { }
    }
}
