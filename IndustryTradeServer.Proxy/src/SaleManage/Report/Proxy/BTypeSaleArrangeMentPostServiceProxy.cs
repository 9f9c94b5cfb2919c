/*
 * Adds no operations of its own: the constructor binds everything inherited from
 * SellGatherBaseServiceProxy to this report service's path.
 */
using Carpa.Collections;
using Carpa.Net;

namespace IndustryTradeServer.SaleManage.Report.Proxy
{
    /// <summary>
    /// 客户发货情况统计表 服务代理
    /// </summary>
    public class BTypeSaleArrangeMentPostServiceProxy : SellGatherBaseServiceProxy
    {
        public BTypeSaleArrangeMentPostServiceProxy() : base("IndustryTradeServer/IndustryTradeServer.SaleManage.Report.BTypeSaleArrangeMentPostService.ajax") { }




    }

}
