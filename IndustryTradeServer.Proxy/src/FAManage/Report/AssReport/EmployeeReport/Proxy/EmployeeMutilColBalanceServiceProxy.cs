// ------------------------------------------------------------------
//
// 类名：EmployeeMutilColBalanceServiceProxy
//
// 说明：
//	总账双栏信息职员余额表
//
// ------------------------------------------------------------------
namespace IndustryTradeServer.FAManage.Report.AssReport.EmployeeReport.Proxy
{
    using System.Collections;
    using Carpa.Collections;
    using Carpa.Net;
    using IndustryTradeServer.FAManage.Report.AssReport.Proxy;
    
    /// <summary>
    /// 总账双栏信息职员余额表
    /// @design-module-keywords
    ///	@{
    ///		@keyword Rpt6CustomerAccounting
    ///		@keyword Atype
    ///		@keywords[interface] IndustryTradeServer.FAManage.Report.AssReport.EmployeeReport.EmployeeMutilColBalanceService
    ///	@}
    /// </summary>
    public class EmployeeMutilColBalanceServiceProxy : AssReportParentServiceProxy
    {
        /// <summary>
        /// Passes the EmployeeMutilColBalanceService path to AssReportParentServiceProxy and adds
        /// only the two GetDataSource overloads.
        /// </summary>
        public EmployeeMutilColBalanceServiceProxy() : 
                base("IndustryTradeServer/IndustryTradeServer.FAManage.Report.AssReport.EmployeeReport.EmployeeMutilColBalanceService.ajax")
        {
        }

        /// <summary>
        /// Has the same GetDataSource shape as the department balance proxy: one hash object is
        /// sent under the key "param" and an IList comes back. Only the service path differs.
        /// </summary>
        public void GetDataSource(IHashObject param, WebServiceSucceedEventHandler<IList> onSuccess)
        {
            string m_strMethodName = "GetDataSource";
            // A single key wraps the whole param object, so extra inputs go inside param rather
            // than as new keys here.
            string[] m_strParamKeys = new string[] { "param"};
            object[] m_objParamValues = new object[] { param};
            // The callback form hands the list to onSuccess and returns nothing.
            this.Invoke<IList>(m_strMethodName, new HashObject(m_strParamKeys, m_objParamValues), onSuccess);
        }

        public IList GetDataSource(IHashObject param)
        {
            string m_strMethodName = "GetDataSource";
            string[] m_strParamKeys = new string[] { "param"};
            object[] m_objParamValues = new object[] { param};
            // Returns the IList from Invoke without checking it.
            return this.Invoke<IList>(m_strMethodName, new HashObject(m_strParamKeys, m_objParamValues));
        }
    }
}
