/*
 * Two client-side proxies for business-management services. The first sends rows of bill data to
 * the server: CheckData returns a HashObject of check results, and ImportData takes the same rows
 * plus a procedure name and returns an int through a callback. The second proxy saves one
 * configuration entry, identified by an id and a status. Every method builds a HashObject from
 * paired name and value arrays and sends it with Invoke under a fixed method name.
 */
using System.Collections;
using System.Collections.Generic;
using Carpa.Collections;
using Carpa.Net;

namespace IndustryTradeServer.SysMaintainManage.BusinessManage.Proxy
{
    /// <summary>
    /// 单据数据导入
    /// </summary>
	public class ImportBillDataServiceProxy : PageServiceProxy
	{
		/// <summary>
		/// 单据数据导入
		/// </summary>
        public ImportBillDataServiceProxy()
            : base("IndustryTradeServer/IndustryTradeServer.SysMaintainManage.BusinessManage.ImportBillDataService.ajax")
			{}
		#region 预检查数据是否正确
		
		/// <summary>
		/// Sends the whole dataSource list as one parameter. The IHashObject the server returns is
		/// delivered to onSuccess.
		/// </summary>
		public void CheckData(IList dataSource, WebServiceSucceedEventHandler<IHashObject> onSuccess)
		{
			string svcMethod = "CheckData";
			// There is a single entry, so the HashObject maps "dataSource" to the list passed in.
			string[] paramNames = { "dataSource" };
			object[] paramValues = { dataSource };
			this.Invoke<IHashObject>(svcMethod, new HashObject(paramNames, paramValues), onSuccess, null);
		}

		/// <summary>
		/// Blocking form of CheckData. It returns the server's IHashObject directly.
		/// </summary>
		public IHashObject CheckData(IList dataSource)
		{
			string svcMethod = "CheckData";
			string[] paramNames = { "dataSource" };
			object[] paramValues = { dataSource };
			return this.Invoke<IHashObject>(svcMethod, new HashObject(paramNames, paramValues));
		}
		#endregion
		#region 导入数据
		
		/// <summary>
		/// Only a callback form exists. SaveDetailProcName travels as a second named parameter next
		/// to the rows, and the int result goes to onSuccess.
		/// </summary>
		public void ImportData(IList dataSource, string SaveDetailProcName, WebServiceSucceedEventHandler<int> onSuccess)
		{
			string svcMethod = "ImportData";
			// The names are paired with paramValues by index. For example, rows R and name "P"
			// produce dataSource→R and SaveDetailProcName→"P".
			string[] paramNames = { "dataSource", "SaveDetailProcName" };
			object[] paramValues = { dataSource, SaveDetailProcName };
			this.Invoke<int>(svcMethod, new HashObject(paramNames, paramValues), onSuccess, null);
		}
		#endregion
	}


    /// <summary>
    /// 高级配置
    /// </summary>
    public class AdvancedConfigServiceProxy : PageServiceProxy
    {
        /// <summary>
        /// 高级配置
        /// </summary>
        public AdvancedConfigServiceProxy()
            : base("IndustryTradeServer/IndustryTradeServer.SysMaintainManage.BusinessManage.AdvancedConfigService.ajax")
        { }

        #region 保存一条设置
        /// <summary>
        /// Sends the entry id and the new status under the names "AConId" and "AStats". No typed
        /// result is returned, only the untyped success callback.
        /// </summary>
        public void SaveOneCon(int AConId, int AStats, WebServiceSucceedEventHandler onSuccess)
        {
            string svcMethod = "SaveOneCon";
            string[] paramNames = { "AConId", "AStats" };
            object[] paramValues = { AConId, AStats };
            this.Invoke(svcMethod, new HashObject(paramNames, paramValues), onSuccess, null);
        }

        /// <summary>
        /// Blocking form of SaveOneCon. It returns void once Invoke completes.
        /// </summary>
        public void SaveOneCon(int AConId, int AStats)
        {
            string svcMethod = "SaveOneCon";
            string[] paramNames = { "AConId", "AStats" };
            object[] paramValues = { AConId, AStats };
            this.Invoke(svcMethod, new HashObject(paramNames, paramValues));
        }
        #endregion

    }
}
