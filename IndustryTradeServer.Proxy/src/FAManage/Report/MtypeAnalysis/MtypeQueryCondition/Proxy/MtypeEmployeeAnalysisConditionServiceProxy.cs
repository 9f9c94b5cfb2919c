/*
 * Extends the inherited condition proxy with CheckAtypeAssistant, a remote bool query on one id,
 * in both callback and blocking forms.
 */
using Carpa.Collections;
using Carpa.Net;
namespace IndustryTradeServer.FAManage.Report.MtypeAnalysis.MtypeQueryCondition.Proxy {
	/// <summary>
	/// Mtype职员分析自定义查询条件服务端代理类
	/// </summary>
	public class MtypeEmployeeAnalysisConditionServiceProxy : MtypeAnalysisConditionParentServiceProxy {
		/// <summary>
		/// Mtype职员分析自定义查询条件
		/// </summary>
		public MtypeEmployeeAnalysisConditionServiceProxy() : base("IndustryTradeServer/IndustryTradeServer.FAManage.Report.MtypeAnalysis.MtypeQueryCondition.MtypeEmployeeAnalysisConditionService.ajax") {}
		/// <summary>
		/// 异步请求CheckAtypeAssistant
		/// </summary>
		/// <param name='atypeId'>核算项目ID</param>
		/// <param name='onSuccess'>成功时的回调函数</param>
		public void CheckAtypeAssistant(string atypeId, WebServiceSucceedEventHandler<bool> onSuccess) {
			// The key string "atypeId" is sent verbatim, so altering its case changes the request.
			base.Invoke<bool>("CheckAtypeAssistant", new HashObject(new string[]{"atypeId"}, new object[]{atypeId}), onSuccess, null);
		}
		/// <summary>
		/// 同步请求CheckAtypeAssistant
		/// </summary>
		/// <param name='atypeId'>核算项目ID</param>
		public bool CheckAtypeAssistant(string atypeId) {
			// Same request as the callback form; the bool reply is returned to the caller instead
			// of passed to onSuccess.
			return base.Invoke<bool>("CheckAtypeAssistant", new HashObject(new string[]{"atypeId"}, new object[]{atypeId}));
		}
	}
}
