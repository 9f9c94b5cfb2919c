/*
 * Declares report proxies that add no calls of their own: each only passes its service path to a
 * report base class, and the inherited members of that base do the requests. The base class each
 * proxy picks decides which inherited calls it offers.
 */
using Carpa.Net;
using Carpa.Collections;
using CommonServer.Report.Proxy;

namespace IndustryTradeServer.SaleManage.Report.Proxy
{
    public class ShowSaleMaoLihzServiceProxy : GatherReportParentServiceProxy
    {
        public ShowSaleMaoLihzServiceProxy()
            : base("IndustryTradeServer/IndustryTradeServer.SaleManage.Report.ShowSaleMaoLihzService.ajax")
        {
        }
    }

    public class EmployeeSellDetailServiceProxy : DetailReportParentServiceProxy
    {
        public EmployeeSellDetailServiceProxy()
            : base("IndustryTradeServer/IndustryTradeServer.SaleManage.Report.EmployeeSellDetailService.ajax")
        {
        }
    }

    public class EmployeeGatheringDetailServiceProxy : DetailReportParentServiceProxy
    {
        public EmployeeGatheringDetailServiceProxy()
            : base("IndustryTradeServer/IndustryTradeServer.SaleManage.Report.EmployeeGatheringDetailService.ajax")
        {
        }
    }

    /// <summary>
    /// Derives straight from BaseReportServiceProxy, not from the detail-report parent the two
    /// employee proxies above use.
    /// </summary>
    public class BillSaleDetailServiceProxy : BaseReportServiceProxy
    {
        public BillSaleDetailServiceProxy()
            : base("IndustryTradeServer/IndustryTradeServer.SaleManage.Report.BillSaleDetailService.ajax")
        {
        }
    }
}
