/*
 * Client proxy for the opening-bill search report, built on DetailReportParentServiceProxy. It
 * adds a deletability check for a bill type and number, a list of bill types for a drop-down, and
 * a function-number permission check. Each operation has callback and blocking forms that forward
 * named arguments through Invoke.
 */
using System.Collections;
using Carpa.Collections;
using Carpa.Net;
using CommonServer.Report.Proxy;

namespace IndustryTradeServer.ReportManage.Report.Proxy{
	/// <summary>
	/// 期初单据查询业务代理类
	/// </summary>
	public class IniBillsSerachServiceProxy : DetailReportParentServiceProxy{
		public IniBillsSerachServiceProxy() : base ("IndustryTradeServer/IndustryTradeServer.ReportManage.Report.IniBillsSerachService.ajax"){}
	
		/// <summary>
		/// 判断当前选中单据的类型是否可删除
		/// </summary>
		/// <param name="vchtype">单据类型</param>
		/// <param name="sNumber">单据编号</param>
		/// <param name="onSuccess">回调函数</param>
		public void CheckVchtypeCanDelete(int vchtype,string sNumber,WebServiceSucceedEventHandler<string> onSuccess){
			// The deletion check answers with a string rather than a bool, so callers must read
			// its text.
			base.Invoke<string>("CheckVchtypeCanDelete",new HashObject(new string[]{"vchtype","sNumber"},new object[]{vchtype,sNumber}),onSuccess);
		}
		
		/// <summary>
		/// 判断当前选中单据的类型是否可删除
		/// </summary>
		/// <param name="vchtype">单据类型</param>
		/// <param name="sNumber">单据编号</param>
		public string CheckVchtypeCanDelete(int vchtype,string sNumber){
			return base.Invoke<string>("CheckVchtypeCanDelete",new HashObject(new string[]{"vchtype","sNumber"},new object[]{vchtype,sNumber}));
		}
	
		/// <summary>
		/// 获得需要查询的单据类型下拉信息
		/// </summary>
		/// <param name="onSuccess">回调方法</param>
		public void GetVchTypes(WebServiceSucceedEventHandler<IList> onSuccess){
			// An empty HashObject is sent, and the IList result feeds the bill-type drop-down.
			base.Invoke<IList>("GetVchTypes",new HashObject(),onSuccess);
		}

		/// <summary>
		/// 获得需要查询的单据类型下拉信息
		/// </summary>
		public IList GetVchTypes(){
			return base.Invoke<IList>("GetVchTypes",new HashObject());
		}

		
		/// <summary>
		/// 判断是否有使用反写期初单据的权力
		/// </summary>
		/// <param name="onSuccess">回调方法</param>
		public void GetLimit(int functionNo, WebServiceSucceedEventHandler<bool> onSuccess) {
			// Unlike ClassCountServiceProxy, this sends the key "functionNo" in lower camel case.
			base.Invoke<bool>("GetLimit", new HashObject(new string[] { "functionNo" }, new object[] {functionNo }), onSuccess);
		}

		/// <summary>
		/// 判断是否有使用反写期初单据的权力
		/// </summary>
		public bool GetLimit(int functionNo) {
			return base.Invoke<bool>("GetLimit", new HashObject(new string[] { "functionNo" }, new object[] { functionNo }));
		}
	}
}
