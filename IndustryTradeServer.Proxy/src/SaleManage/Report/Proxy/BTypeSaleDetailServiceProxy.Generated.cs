using Carpa.Net;
using Carpa.Collections;

namespace IndustryTradeServer.SaleManage.Report.Proxy
{
    /// <summary>
    /// [生成]往来单位销售明细服务
    /// </summary>
    public class BTypeSaleDetailServiceProxy : SaleDetailBaseServiceProxy
    {
        /// <summary>
        /// Initializes a new instance of the <see cref="BTypeSaleDetailServiceProxy"/> class. 
        /// </summary>
        public BTypeSaleDetailServiceProxy()
            : base("IndustryTradeServer/IndustryTradeServer.SaleManage.Report.BTypeSaleDetailService.ajax")
        {
        }
    }
}
