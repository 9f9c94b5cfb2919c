/*
 * Requests the department account detail dataset from DepartmentAtypeDetailService through an
 * assist-report base. GetDataSource sends the caller's query object unchanged under the key
 * "param". It yields an IList either through the callback or as the return value of the
 * one-argument form.
 */
using System.Collections;
using Carpa.Collections;
using Carpa.Net;

using IndustryTradeServer.FAManage.Report.AssReport.Proxy;

namespace IndustryTradeServer.FAManage.Report.AssReport.DepartmentReport.Proxy
{
	/// <summary>
	/// 部门科目明细查询
	/// </summary>
	public class DepartmentAtypeDetailServiceProxy : AssReportParentServiceProxy
	{
        /// <summary>
        /// The path mirrors the namespace and class name with the Proxy parts dropped, followed by
        /// ".ajax".
        /// </summary>
        public DepartmentAtypeDetailServiceProxy() : base("IndustryTradeServer/IndustryTradeServer.FAManage.Report.AssReport.DepartmentReport.DepartmentAtypeDetailService.ajax") { }
		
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
