using Carpa.Collections;
using Carpa.Net;


namespace IndustryTradeServer.SaleManage.Report.Proxy
{
	/// <summary>
	/// 销售记录汇总表状态类
	/// </summary>
    public class HTypeSaleArrangeMentPostServiceProxy : SellGatherBaseServiceProxy
	{
		/// <summary>
		/// 销售记录汇总表状态类
        /// </summary>
        public HTypeSaleArrangeMentPostServiceProxy()
            : base("IndustryTradeServer/IndustryTradeServer.SaleManage.Report.HTypeSaleArrangeMentPostService.ajax")
			{}
	}
}
