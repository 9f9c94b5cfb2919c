/*
 * Binds a SellGatherBaseServiceProxy to the KTypeSaleArrangeMentPostService report endpoint and
 * adds no calls of its own.
 */
using Carpa.Collections;
using Carpa.Net;

namespace IndustryTradeServer.SaleManage.Report.Proxy
{
	/// <summary>
	/// 客户销售执行汇总表
	/// </summary>
	public class KTypeSaleArrangeMentPostServiceProxy : SellGatherBaseServiceProxy
	{
		public KTypeSaleArrangeMentPostServiceProxy()
			: base("IndustryTradeServer/IndustryTradeServer.SaleManage.Report.KTypeSaleArrangeMentPostService.ajax")
		{ }
	}
}
