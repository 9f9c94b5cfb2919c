/*
 * Fetches the multi-column balance dataset from MtypeMutilColBalanceService through an
 * assist-report base. The single operation, GetDataSource, wraps the caller's IHashObject as the
 * only entry under "param". It offers a callback form and a form that returns the resulting IList.
 */
using System.Collections;
using Carpa.Collections;
using Carpa.Net;

using IndustryTradeServer.FAManage.Report.AssReport.Proxy;

namespace IndustryTradeServer.FAManage.Report.AssReport.MtypeReport.Proxy
{
	/// <summary>
	/// 核算多栏余额表
	/// </summary>
	public class MtypeMutilColBalanceServiceProxy : AssReportParentServiceProxy
	{
        /// <summary>
        /// The path keeps the "Mutil" spelling of the class name, so the endpoint name must match
        /// it exactly.
        /// </summary>
        public MtypeMutilColBalanceServiceProxy() : base("IndustryTradeServer/IndustryTradeServer.FAManage.Report.AssReport.MtypeReport.MtypeMutilColBalanceService.ajax") { }
		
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
