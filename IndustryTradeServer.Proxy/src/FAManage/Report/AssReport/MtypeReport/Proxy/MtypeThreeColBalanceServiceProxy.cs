/*
 * Fetches the three-column balance dataset from MtypeThreeColBalanceService through an
 * assist-report base. GetDataSource forwards the caller's IHashObject as a one-entry request keyed
 * "param". The IList comes back through onSuccess or as the return value of the callback-free
 * overload.
 */
using System.Collections;
using Carpa.Collections;
using Carpa.Net;

using IndustryTradeServer.FAManage.Report.AssReport.Proxy;

namespace IndustryTradeServer.FAManage.Report.AssReport.MtypeReport.Proxy
{
	/// <summary>
	/// 核算三栏余额表
	/// </summary>
	public class MtypeThreeColBalanceServiceProxy : AssReportParentServiceProxy
	{
        /// <summary>
        /// The path follows the namespace-plus-class pattern with the "Proxy" parts removed and
        /// ".ajax" appended.
        /// </summary>
        public MtypeThreeColBalanceServiceProxy() : base("IndustryTradeServer/IndustryTradeServer.FAManage.Report.AssReport.MtypeReport.MtypeThreeColBalanceService.ajax") { }
		
		#region Methods

        #region GetDataSource 
        /// <summary>	
        /// 获取查询后的数据集	
        /// </summary>	
        /// <param name="param">数据集</param>	
        /// <param name="onSuccess">成功返回</param>
        public void GetDataSource(IHashObject param, WebServiceSucceedEventHandler<IList> onSuccess) { Invoke<IList>("GetDataSource", new HashObject(new string[] { "param" }, new object[] { param }), onSuccess); }	
        /// <summary>	
        /// 获取查询后的数据集	
        /// </summary>	
        /// <param name="param">数据集</param>	
        public IList GetDataSource(IHashObject param)  { return Invoke<IList>("GetDataSource", new HashObject(new string[] { "param" }, new object[] { param })); }	
        #endregion	
		#endregion
	}
}
