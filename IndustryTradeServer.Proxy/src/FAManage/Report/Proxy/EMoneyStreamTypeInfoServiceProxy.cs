/*
 * Sends insert and update requests for a hash object to the remote EMoneyStreamTypeInfoService.
 * Both take the object under the key "hashObject" and report back through a non-generic onSuccess
 * handler.
 */
namespace IndustryTradeServer.FAManage.Report.Proxy
{
    using Carpa.Collections;
    using Carpa.Net;
    
    public class EMoneyStreamTypeInfoServiceProxy : PageServiceProxy
    {
        public EMoneyStreamTypeInfoServiceProxy()
            : base("IndustryTradeServer/IndustryTradeServer.FAManage.Report.EMoneyStreamTypeInfoService.ajax")
        {
        }

        /// <summary>
        /// Only a callback form exists, and the non-generic handler passes no result, so the caller
        /// gets no value back from this proxy.
        /// </summary>
        public void InsertEMoneyStreamTypeInfo(IHashObject hashObject, WebServiceSucceedEventHandler onSuccess)
        {
            string m_strMethodName = "InsertEMoneyStreamTypeInfo";
            string[] m_strParamKeys = new string[] { "hashObject"};
            object[] m_objParamValues = new object[] { hashObject};
            this.Invoke(m_strMethodName, new HashObject(m_strParamKeys, m_objParamValues), onSuccess);
        }

        /// <summary>
        /// Has the same shape as the insert call; only the method name decides which remote
        /// operation runs.
        /// </summary>
        public void UpdateEMoneyStreamTypeInfo(IHashObject hashObject, WebServiceSucceedEventHandler onSuccess)
        {
            string m_strMethodName = "UpdateEMoneyStreamTypeInfo";
            string[] m_strParamKeys = new string[] { "hashObject"};
            object[] m_objParamValues = new object[] { hashObject};
            this.Invoke(m_strMethodName, new HashObject(m_strParamKeys, m_objParamValues), onSuccess);
        }
    }
}
