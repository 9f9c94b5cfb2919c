/*
 * Client-side proxy for the voucher service. It has three callback-only calls: one sends eight
 * string filters and gets an IList back, one sends a list of rows with no result, and one sends a
 * string and gets a string back. Each call builds a HashObject from paired name and value arrays.
 */
using System.Collections;
using System.Collections.Generic;
using Carpa.Collections;
using Carpa.Net;

namespace IndustryTradeServer.SysMaintainManage.BusinessManage.Proxy
{
    /// <summary>
    /// 转凭证
    /// </summary>
	public class OutVoucherServiceProxy : PageServiceProxy
	{
		/// <summary>
		/// 转凭证
		/// </summary>
        public OutVoucherServiceProxy()
            : base("IndustryTradeServer/IndustryTradeServer.SysMaintainManage.BusinessManage.OutVoucherService.ajax")
			{}
		#region 账套转换
		
		/// <summary>
		/// All eight arguments are strings, including the two dates, so any date format is set by
		/// the caller and the server. The IList result goes to onSuccess.
		/// </summary>
		public void AtypeConvert(string id, string atypeId1, string atypeId2, string mode, string type, string bDate, string eDate, string eType, WebServiceSucceedEventHandler<IList> onSuccess)
		{
			string svcMethod = "AtypeConvert";
			// The eight names must line up index by index with paramValues. Reordering one array
			// without the other would send values under the wrong keys.
			string[] paramNames = { "id", "atypeId1", "atypeId2", "mode", "type", "bDate", "eDate", "eType" };
			object[] paramValues = { id, atypeId1, atypeId2, mode, type, bDate, eDate, eType };
			this.Invoke<IList>(svcMethod, new HashObject(paramNames, paramValues), onSuccess, null);
		}
		#endregion
		#region 导出到财务
		
		/// <summary>
		/// Sends the rows under "dataSource". The handler is untyped, so no result comes back.
		/// </summary>
		public void SaveToDlyExport(IList dataSource, WebServiceSucceedEventHandler onSuccess)
		{
			string svcMethod = "SaveToDlyExport";
			string[] paramNames = { "dataSource" };
			object[] paramValues = { dataSource };
			this.Invoke(svcMethod, new HashObject(paramNames, paramValues), onSuccess, null);
		}
		#endregion
		#region 导出凭证到excel
		
		/// <summary>
		/// Takes the data as a single string rather than a list. The server's string result is
		/// delivered to onSuccess.
		/// </summary>
		public void ExportVoucher(string dataSource, WebServiceSucceedEventHandler<string> onSuccess)
		{
			string svcMethod = "ExportVoucher";
			string[] paramNames = { "dataSource" };
			object[] paramValues = { dataSource };
			this.Invoke<string>(svcMethod, new HashObject(paramNames, paramValues), onSuccess, null);
		}
		#endregion
	}
}
