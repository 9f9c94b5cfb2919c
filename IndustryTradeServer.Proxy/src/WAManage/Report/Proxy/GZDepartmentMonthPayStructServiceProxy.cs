/********* IndustryTradeServer.WAManage.Report.Proxy.GZDepartmentMonthPayStructServiceProxy ********/

using Carpa.Collections;
using Carpa.Net;
using CommonServer.Report.Proxy;

namespace IndustryTradeServer.WAManage.Report.Proxy
{
    /// <summary>
    /// 工资部门月工资结构汇总状态类
    /// </summary>
    public class GZDepartmentMonthPayStructServiceProxy : GatherReportParentServiceProxy
	{
		/// <summary>
		/// 工资部门月工资结构汇总状态类
        /// </summary>
        public GZDepartmentMonthPayStructServiceProxy()
            : base("IndustryTradeServer/IndustryTradeServer.WAManage.Report.GZDepartmentMonthPayStructService.ajax")
			{}

		#region 查询表头数据
		
		/// <summary>
		/// Sends the caller's query parameters as a single nested IHashObject under "queryParams",
		/// rather than as separate named values. The IHashObject result is handed to onSuccess.
		/// </summary>
		public void GetGridData(IHashObject queryParams, WebServiceSucceedEventHandler<IHashObject> onSuccess)
		{
			string svcMethod = "GetGridData";
			// There is one entry, so the outgoing HashObject wraps the caller's queryParams object
			// rather than merging its keys.
			string[] paramNames = { "queryParams" };
			object[] paramValues = { queryParams };
			this.Invoke<IHashObject>(svcMethod, new HashObject(paramNames, paramValues), onSuccess, null);
		}
		#endregion
	}
}
