/*
 * Binds the account-query base proxy to the AtypeBalanceQueryService path; it adds no operations,
 * so every call goes through inherited members.
 */
namespace IndustryTradeServer.FAManage.Report.Proxy
{
	using Carpa.Collections;
	using Carpa.Net;

	public class AtypeBalanceQueryServiceProxy : IndustryTradeServer.FAManage.Common.Proxy.AccountQueryBaseServiceProxy
	{
		public AtypeBalanceQueryServiceProxy() : base("IndustryTradeServer/IndustryTradeServer.FAManage.Report.AtypeBalanceQueryService.ajax")
		{
		}
	}
}
