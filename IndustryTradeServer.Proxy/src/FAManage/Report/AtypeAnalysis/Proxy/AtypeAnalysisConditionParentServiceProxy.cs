// ------------------------------------------------------------------
//
// 类名：AtypeAnalysisConditionParentServiceProxy
//
// 说明：
//	科目余额表—数据查询条件服务基类
//
// ------------------------------------------------------------------
namespace IndustryTradeServer.FAManage.Report.AtypeAnalysis.Proxy
{
    using System.Collections;
    using IndustryTradeServer.FAManage.Common.Proxy;
    using Carpa.Collections;
    using Carpa.Net;
    
    /// <summary>
    /// 科目余额表—数据查询条件服务基类
    /// @design-module-keywords
    ///	@{
    ///		@keyword Rpt6CustomerAccounting
    ///		@keyword Atype
    ///		@keywords[interface] IndustryTradeServer.FAManage.Report.AtypeAnalysis.AtypeAnalysisConditionParentService
    ///	@}
    /// </summary>
    public abstract class AtypeAnalysisConditionParentServiceProxy : AccountQueryBaseServiceProxy
    {
        /// <summary>
        /// 构造函数
        /// </summary>
        protected AtypeAnalysisConditionParentServiceProxy(string servicePath) : 
                base(servicePath)
        {
        }

        /// <summary>
        /// 查询树节点信息
        /// </summary>
        public void GetMtypeTreeData(string parTypeId, WebServiceSucceedEventHandler<IHashObject> onSuccess)
        {
            // The parent id is sent as a string under "parTypeId". In this overload the
            // IHashObject result reaches the caller only through onSuccess.
            string m_strMethodName = "GetMtypeTreeData";
            string[] m_strParamKeys = new string[] { "parTypeId"};
            object[] m_objParamValues = new object[] { parTypeId};
            this.Invoke<IHashObject>(m_strMethodName, new HashObject(m_strParamKeys, m_objParamValues), onSuccess);
        }

        /// <summary>
        /// 查询树节点信息
        /// </summary>
        public IHashObject GetMtypeTreeData(string parTypeId)
        {
            // Sends the same key and method name as the callback form above.
            string m_strMethodName = "GetMtypeTreeData";
            string[] m_strParamKeys = new string[] { "parTypeId"};
            object[] m_objParamValues = new object[] { parTypeId};
            // Returns the IHashObject from Invoke as is, so the caller reads the node data from it
            // and handles a null result itself.
            return this.Invoke<IHashObject>(m_strMethodName, new HashObject(m_strParamKeys, m_objParamValues));
        }

        /// <summary>
        /// 精确查询会计科目
        /// </summary>
        public void GetMtypeBasicInfoBySelect(IHashObject queryParams, WebServiceSucceedEventHandler<IList> onSuccess)
        {
            // The Select and All variants share one argument shape, a single queryParams hash
            // object, and differ only in the method name sent. Which lookup runs therefore depends
            // only on the method chosen.
            string m_strMethodName = "GetMtypeBasicInfoBySelect";
            string[] m_strParamKeys = new string[] { "queryParams"};
            object[] m_objParamValues = new object[] { queryParams};
            // The IList result goes to onSuccess, and this overload returns nothing.
            this.Invoke<IList>(m_strMethodName, new HashObject(m_strParamKeys, m_objParamValues), onSuccess);
        }

        /// <summary>
        /// 精确查询会计科目
        /// </summary>
        public IList GetMtypeBasicInfoBySelect(IHashObject queryParams)
        {
            // Sends the same request as above but returns the list instead of passing it to a
            // callback.
            string m_strMethodName = "GetMtypeBasicInfoBySelect";
            string[] m_strParamKeys = new string[] { "queryParams"};
            object[] m_objParamValues = new object[] { queryParams};
            // Returns the IList from Invoke without checking its rows.
            return this.Invoke<IList>(m_strMethodName, new HashObject(m_strParamKeys, m_objParamValues));
        }

        /// <summary>
        /// 模糊查询会计科目
        /// </summary>
        public void GetMtypeBasicInfoByAll(IHashObject queryParams, WebServiceSucceedEventHandler<IList> onSuccess)
        {
            // queryParams is forwarded whole under one key, and the proxy adds no defaults, so
            // every condition must already be inside it.
            string m_strMethodName = "GetMtypeBasicInfoByAll";
            string[] m_strParamKeys = new string[] { "queryParams"};
            object[] m_objParamValues = new object[] { queryParams};
            this.Invoke<IList>(m_strMethodName, new HashObject(m_strParamKeys, m_objParamValues), onSuccess);
        }

        /// <summary>
        /// 模糊查询会计科目
        /// </summary>
        public IList GetMtypeBasicInfoByAll(IHashObject queryParams)
        {
            // Sends the same single-key request as the callback overload, with the list returned
            // directly.
            string m_strMethodName = "GetMtypeBasicInfoByAll";
            string[] m_strParamKeys = new string[] { "queryParams"};
            object[] m_objParamValues = new object[] { queryParams};
            // Returns the list from Invoke unchanged, and an empty list is passed on as well.
            return this.Invoke<IList>(m_strMethodName, new HashObject(m_strParamKeys, m_objParamValues));
        }

        /// <summary>
        /// 是否拥有多选查询时科目的查看权限
        /// </summary>
        public void HasBatchRights(string xml, WebServiceSucceedEventHandler<IHashObject> onSuccess)
        {
            // The xml argument is sent as a plain string. The proxy does not build or parse it, so
            // its format is settled between the caller and the remote service.
            string m_strMethodName = "HasBatchRights";
            string[] m_strParamKeys = new string[] { "xml"};
            object[] m_objParamValues = new object[] { xml};
            // Unlike HasDepartmentBatchRights, this call yields an IHashObject rather than a
            // string, so callers read the two rights checks differently.
            this.Invoke<IHashObject>(m_strMethodName, new HashObject(m_strParamKeys, m_objParamValues), onSuccess);
        }

        /// <summary>
        /// 是否拥有多选查询时科目的查看权限
        /// </summary>
        public IHashObject HasBatchRights(string xml)
        {
            string m_strMethodName = "HasBatchRights";
            string[] m_strParamKeys = new string[] { "xml"};
            object[] m_objParamValues = new object[] { xml};
            // Returns the IHashObject from Invoke without reading any key in it.
            return this.Invoke<IHashObject>(m_strMethodName, new HashObject(m_strParamKeys, m_objParamValues));
        }

        /// <summary>
        /// 是否拥有多选查询时部门会计科目的查看权限
        /// </summary>
        public void HasDepartmentBatchRights(string xml, WebServiceSucceedEventHandler<string> onSuccess)
        {
            // Takes the same xml string as HasBatchRights but yields a string, which this proxy
            // passes on without interpreting it.
            string m_strMethodName = "HasDepartmentBatchRights";
            string[] m_strParamKeys = new string[] { "xml"};
            object[] m_objParamValues = new object[] { xml};
            this.Invoke<string>(m_strMethodName, new HashObject(m_strParamKeys, m_objParamValues), onSuccess);
        }

        /// <summary>
        /// 是否拥有多选查询时部门会计科目的查看权限
        /// </summary>
        public string HasDepartmentBatchRights(string xml)
        {
            string m_strMethodName = "HasDepartmentBatchRights";
            string[] m_strParamKeys = new string[] { "xml"};
            object[] m_objParamValues = new object[] { xml};
            // Returns the string exactly as Invoke yields it; the proxy converts nothing.
            return this.Invoke<string>(m_strMethodName, new HashObject(m_strParamKeys, m_objParamValues));
        }
    }
}
