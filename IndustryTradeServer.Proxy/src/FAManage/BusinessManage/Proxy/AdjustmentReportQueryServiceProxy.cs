/*
 * Forwards GetForeignInfo to the remote AdjustmentReportQueryService. It sends the int under the
 * key "AForeignId" and receives an IHashObject, either through an onSuccess callback or as a
 * return value.
 */
namespace IndustryTradeServer.FAManage.BusinessManage.Proxy
{
    using Carpa.Collections;
    using Carpa.Net;
    
    public class AdjustmentReportQueryServiceProxy : PageServiceProxy
    {
        public AdjustmentReportQueryServiceProxy()
            : base("IndustryTradeServer/IndustryTradeServer.FAManage.BusinessManage.AdjustmentReportQueryService.ajax")
        {
        }

        public void GetForeignInfo(int AForeignId, WebServiceSucceedEventHandler<IHashObject> onSuccess)
        {
            string m_strMethodName = "GetForeignInfo";
            string[] m_strParamKeys = new string[] { "AForeignId"};
            object[] m_objParamValues = new object[] { AForeignId};
            this.Invoke<IHashObject>(m_strMethodName, new HashObject(m_strParamKeys, m_objParamValues), onSuccess);
        }

        /// <summary>
        /// Returns the IHashObject from Invoke as is. The proxy does not check it for null or read
        /// any of its keys.
        /// </summary>
        public IHashObject GetForeignInfo(int AForeignId)
        {
            string m_strMethodName = "GetForeignInfo";
            string[] m_strParamKeys = new string[] { "AForeignId"};
            object[] m_objParamValues = new object[] { AForeignId};
            return this.Invoke<IHashObject>(m_strMethodName, new HashObject(m_strParamKeys, m_objParamValues));
        }
    }
}
