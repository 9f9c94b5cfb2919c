// ------------------------------------------------------------------
//
// 类名：AtypeDepartmentBalanceServiceProxy
//
// 说明：
//	总账双栏信息部门余额表
//
// ------------------------------------------------------------------
namespace IndustryTradeServer.FAManage.Report.AssReport.DepartmentReport.Proxy
{
    using System.Collections;
    using Carpa.Collections;
    using Carpa.Net;
    using IndustryTradeServer.FAManage.Report.AssReport.Proxy;
    
    /// <summary>
    /// 总账双栏信息部门余额表
    /// @design-module-keywords
    ///	@{
    ///		@keyword Rpt6CustomerAccounting
    ///		@keyword Atype
    ///		@keywords[interface] IndustryTradeServer.FAManage.Report.AssReport.DepartmentReport.AtypeDepartmentBalanceService
    ///	@}
    /// </summary>
    public class AtypeDepartmentBalanceServiceProxy : AssReportParentServiceProxy
    {
        /// <summary>
        /// Passes the AtypeDepartmentBalanceService path up to AssReportParentServiceProxy. This
        /// class adds only GetDataSource.
        /// </summary>
        public AtypeDepartmentBalanceServiceProxy() : 
                base("IndustryTradeServer/IndustryTradeServer.FAManage.Report.AssReport.DepartmentReport.AtypeDepartmentBalanceService.ajax")
        {
        }

        /// <summary>
        /// 加载信息
        /// </summary>
        public void GetDataSource(IHashObject param, WebServiceSucceedEventHandler<IList> onSuccess)
        {
            // The caller's param hash object is wrapped as a single value under the key "param"
            // rather than spread into separate keys, so this proxy leaves its contents unchanged.
            string m_strMethodName = "GetDataSource";
            string[] m_strParamKeys = new string[] { "param"};
            object[] m_objParamValues = new object[] { param};
            // The IList result is delivered to onSuccess, and this overload returns nothing.
            this.Invoke<IList>(m_strMethodName, new HashObject(m_strParamKeys, m_objParamValues), onSuccess);
        }

        /// <summary>
        /// 加载信息
        /// </summary>
        public IList GetDataSource(IHashObject param)
        {
            string m_strMethodName = "GetDataSource";
            string[] m_strParamKeys = new string[] { "param"};
            object[] m_objParamValues = new object[] { param};
            // Returns the IList from Invoke directly, so an empty list or null is passed on as is.
            // The proxy does not inspect the rows.
            return this.Invoke<IList>(m_strMethodName, new HashObject(m_strParamKeys, m_objParamValues));
        }
    }
}
