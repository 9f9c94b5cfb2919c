/*
 * Binds BaseReportServiceProxy to the voucher order statistics service path and adds nothing, so
 * report calls use inherited members.
 */
namespace IndustryTradeServer.SaleManage.Report.Proxy
{
    using Carpa.Net;
    using Carpa.Collections;
    using CommonServer.Report.Proxy;

    public class VchOrderStatListServiceProxy : BaseReportServiceProxy
    {
        public VchOrderStatListServiceProxy()
            : base("IndustryTradeServer/IndustryTradeServer.SaleManage.Report.VchOrderStatListService.ajax")
        {
        }
    }
}
