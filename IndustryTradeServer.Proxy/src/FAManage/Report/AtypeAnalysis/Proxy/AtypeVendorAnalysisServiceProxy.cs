/*
 * Points an account-analysis proxy at the AtypeVendorAnalysisService endpoint; the constructor's
 * path is its only content.
 */
namespace IndustryTradeServer.FAManage.Report.AtypeAnalysis.Proxy
{
	/// <summary>
	/// 科目对方分析
	/// </summary>
	public class AtypeVendorAnalysisServiceProxy : AtypeAnalysisParentServiceProxy
	{
        public AtypeVendorAnalysisServiceProxy() : base("IndustryTradeServer/IndustryTradeServer.FAManage.Report.AtypeAnalysis.AtypeVendorAnalysisService.ajax") { }

	}
}
