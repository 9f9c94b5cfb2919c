/*
 * Page service whose only member, Initialize, adds nothing to the setup inherited from
 * AtypeAnalysisParentService.
 */
using Galbenia.Web.Ajax;
using Galbenia.Web.Script;

using IndustryTradeServer.FAManage.Report;

using ServerCommonLibrary.Common;
using ServerCommonLibrary.Proc;

namespace IndustryTradeServer.FAManage.Report.AtypeAnalysis {
	/// <summary>
	/// 科目项目分析表服务类
	/// </summary>
	public class AtypeItemAnalysisService : AtypeAnalysisParentService {
		public override void Initialize() {
			base.Initialize();
		}
	}
}
