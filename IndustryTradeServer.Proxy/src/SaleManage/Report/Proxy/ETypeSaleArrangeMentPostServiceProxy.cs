/*
 * Points the SellGatherBaseServiceProxy base at the ETypeSaleArrangeMentPostService path; all
 * behaviour is inherited, and none is added.
 */
namespace IndustryTradeServer.SaleManage.Report.Proxy
{
	using Carpa.Collections;
	using Carpa.Net;

	public class ETypeSaleArrangeMentPostServiceProxy : SellGatherBaseServiceProxy
	{
		public ETypeSaleArrangeMentPostServiceProxy() : base("IndustryTradeServer/IndustryTradeServer.SaleManage.Report.ETypeSaleArrangeMentPostService.ajax")
		{
		}
	}
}
