// ------------------------------------------------------------------
//
// 类名：VendorAtypeDetailServiceProxy
//
// 说明：
//	总账双栏信息供应商明细表
//
// ------------------------------------------------------------------
namespace IndustryTradeServer.FAManage.Report.AssReport.VendorReport.Proxy
{
    using System.Collections;
    using Carpa.Collections;
    using Carpa.Net;
    using IndustryTradeServer.FAManage.Report.AssReport.Proxy;
    
    /// <summary>
    /// 总账双栏信息供应商明细表
    /// @design-module-keywords
    ///	@{
    ///		@keyword Rpt6CustomerAccounting
    ///		@keyword Atype
    ///		@keywords[interface] IndustryTradeServer.FAManage.Report.AssReport.VendorReport.VendorAtypeDetailService
    ///	@}
    /// </summary>
    public class VendorAtypeDetailServiceProxy : AssReportParentServiceProxy
    {
        /// <summary>
        /// Passes the VendorAtypeDetailService path to AssReportParentServiceProxy and adds only
        /// GetDataSource.
        /// </summary>
        public VendorAtypeDetailServiceProxy() : 
                base("IndustryTradeServer/IndustryTradeServer.FAManage.Report.AssReport.VendorReport.VendorAtypeDetailService.ajax")
        {
        }

        /// <summary>
        /// Sends the caller's param object as one value under the key "param" and hands the IList
        /// result to onSuccess. This overload returns nothing.
        /// </summary>
        public void GetDataSource(IHashObject param, WebServiceSucceedEventHandler<IList> onSuccess)
        {
            string m_strMethodName = "GetDataSource";
            // Keys and values line up by index, so a second argument would need a key and a value
            // added at the same position.
            string[] m_strParamKeys = new string[] { "param"};
            object[] m_objParamValues = new object[] { param};
            this.Invoke<IList>(m_strMethodName, new HashObject(m_strParamKeys, m_objParamValues), onSuccess);
        }

        public IList GetDataSource(IHashObject param)
        {
            string m_strMethodName = "GetDataSource";
            string[] m_strParamKeys = new string[] { "param"};
            object[] m_objParamValues = new object[] { param};
            // Returns the IList from Invoke as given, so an empty or null result reaches the
            // caller unchanged.
            return this.Invoke<IList>(m_strMethodName, new HashObject(m_strParamKeys, m_objParamValues));
        }
    }
}
