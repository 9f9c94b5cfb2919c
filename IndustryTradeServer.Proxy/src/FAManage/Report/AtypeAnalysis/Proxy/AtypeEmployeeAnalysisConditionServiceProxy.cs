/*
 * Passes a single .ajax service path to its base proxy class through the constructor and defines
 * no methods of its own.
 */
using Carpa.Collections;
using Carpa.Net;

namespace IndustryTradeServer.FAManage.Report.AtypeAnalysis.Proxy
{
	public class AtypeEmployeeAnalysisConditionServiceProxy:AtypeAnalysisConditionParentServiceProxy
	{
	   public AtypeEmployeeAnalysisConditionServiceProxy()
		   :base("IndustryTradeServer/IndustryTradeServer.FAManage.Report.AtypeAnalysis.AtypeEmployeeAnalysisConditionService.ajax")
		{ }
		
	}
}
