/*
 * Declares only a constructor, which points the operations inherited from
 * SaleDetailBaseServiceProxy at this report's service path.
 */
using Carpa.Collections;
using Carpa.Net;

namespace IndustryTradeServer.SaleManage.Report.Proxy
{
    /// <summary>
    /// 发货方式销售明细表 服务代理
    /// </summary>
    public class DTypeSaleDetailServiceProxy : SaleDetailBaseServiceProxy
    {
        public DTypeSaleDetailServiceProxy() : base("IndustryTradeServer/IndustryTradeServer.SaleManage.Report.DTypeSaleDetailService.ajax") { }




    }

}
