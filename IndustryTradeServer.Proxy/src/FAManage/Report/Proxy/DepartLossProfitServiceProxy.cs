/*
 * Client proxy for the department profit and loss service. It adds one operation that sends an
 * account ID and a parameter object through Invoke and returns the department rows.
 */
using System.Collections;
using Carpa.Net;
using IndustryTradeServer.FAManage.Common.Proxy;
using Carpa.Collections;

namespace IndustryTradeServer.FAManage.Report.Proxy {
	/// <summary>
	/// 部门损益表服务Proxy类
	/// </summary>
	public class DepartLossProfitServiceProxy : FAManageServiceProxy{
		public DepartLossProfitServiceProxy() : base ("IndustryTradeServer/IndustryTradeServer.FAManage.Report.DepartLossProfitService.ajax") { }

		/// <summary>
		/// 获取部门损益数据
		/// </summary>
		/// <param name="atypeId">科目内码</param>
		/// <param name="param">条件参数</param>
		public void GetDepartmentLossData(string atypeId,IHashObject param,WebServiceSucceedEventHandler<IList> onSuccess){
			// Only a callback form exists, so the IList arrives asynchronously through onSuccess;
			// atypeId and param go under two named keys.
			base.Invoke<IList>("GetDepartmentLossData",new HashObject(new string[]{"atypeId","param"},new object[]{atypeId,param}),onSuccess);
		}
	}
}
