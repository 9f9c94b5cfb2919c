/*
 * Has only a constructor, so every operation comes from SaleDetailBaseServiceProxy, aimed here at
 * this report's own service path.
 */
using Carpa.Collections;
using Carpa.Net;

namespace IndustryTradeServer.SaleManage.Report.Proxy
{
    /// <summary>
    /// 销售业务发货明细表 服务代理
    /// </summary>
    public class KTypeSaleDetailServiceProxy : SaleDetailBaseServiceProxy
    {
        public KTypeSaleDetailServiceProxy() : base("IndustryTradeServer/IndustryTradeServer.SaleManage.Report.KTypeSaleDetailService.ajax") { }




    }

}
