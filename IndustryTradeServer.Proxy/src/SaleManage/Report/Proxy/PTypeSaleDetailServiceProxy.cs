/*
 * Points the SaleDetailBaseServiceProxy base at the PTypeSaleDetailService path and adds nothing
 * else.
 */
namespace IndustryTradeServer.SaleManage.Report.Proxy
{
	using Carpa.Collections;
	using Carpa.Net;

	public class PTypeSaleDetailServiceProxy : SaleDetailBaseServiceProxy
	{
		public PTypeSaleDetailServiceProxy() : base("IndustryTradeServer/IndustryTradeServer.SaleManage.Report.PTypeSaleDetailService.ajax")
		{
		}
	}
}
