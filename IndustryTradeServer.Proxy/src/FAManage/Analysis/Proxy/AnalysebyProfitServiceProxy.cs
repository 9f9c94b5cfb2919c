/*
 * Points the calls inherited from FAManageServiceProxy at the AnalysebyProfitService path and adds
 * no operations of its own.
 */
using Carpa.Net;
using Carpa.Collections;

namespace IndustryTradeServer.FAManage.Analysis.Proxy
{
    public class AnalysebyProfitServiceProxy : IndustryTradeServer.FAManage.Common.Proxy.FAManageServiceProxy
    {
		public AnalysebyProfitServiceProxy() : base("IndustryTradeServer/IndustryTradeServer.FAManage.Analysis.AnalysebyProfitService.ajax")
		{
		}
	}
}
