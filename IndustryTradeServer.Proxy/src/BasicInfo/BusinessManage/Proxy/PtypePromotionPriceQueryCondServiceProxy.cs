/*
 * Points a PageServiceProxy at the product promotion price query condition ajax endpoint and adds
 * no calls of its own.
 */
using Carpa.Net;


namespace IndustryTradeServer.BasicInfo.BusinessManage.Proxy
{
	/// <summary>
	/// 商品促销价格查询条件 的摘要说明
	/// </summary>
	public class PtypePromotionPriceQueryCondServiceProxy : PageServiceProxy
	{
		public PtypePromotionPriceQueryCondServiceProxy()
			: base("IndustryTradeServer/IndustryTradeServer.BasicInfo.BusinessManage.PtypePromotionPriceQueryCondService.ajax")
		{ }
		
	}
}
