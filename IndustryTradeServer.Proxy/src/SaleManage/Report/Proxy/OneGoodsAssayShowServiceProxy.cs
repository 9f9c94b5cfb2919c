/*
 * Report proxy that adds nothing to BaseReportServiceProxy except binding it to the
 * OneGoodsAssayShow service address given in the constructor.
 */
using Carpa.Collections;
using Carpa.Net;
using CommonServer.Report.Proxy;

namespace IndustryTradeServer.SaleManage.Report.Proxy
{
    public class OneGoodsAssayShowServiceProxy : BaseReportServiceProxy
    {
        public OneGoodsAssayShowServiceProxy() : base("IndustryTradeServer/IndustryTradeServer.SaleManage.Report.OneGoodsAssayShowService.ajax") { }
    }
}
