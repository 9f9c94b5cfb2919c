/*
 * Reads and writes a named value through the remote RARPSubjectHintService. SetSysValue sends a
 * name and value pair, and GetSysValue sends a name and returns a string. Each operation has a
 * callback overload and a direct overload.
 */
namespace IndustryTradeServer.FAManage.BusinessManage.Proxy
{
    using Carpa.Collections;
    using Carpa.Net;
    
    public class RARPSubjectHintServiceProxy : PageServiceProxy
    {
        public RARPSubjectHintServiceProxy()
            : base("IndustryTradeServer/IndustryTradeServer.FAManage.BusinessManage.RARPSubjectHintService.ajax")
        {
        }

        /// <summary>
        /// The non-generic Invoke and handler carry no result, so the caller receives no value from
        /// this call.
        /// </summary>
        public void SetSysValue(string name, string value, WebServiceSucceedEventHandler onSuccess)
        {
            string m_strMethodName = "SetSysValue";
            // The two arrays must stay in the same order: "name" pairs with name and "value" with
            // value. Swapping one array's order would send each value under the wrong key.
            string[] m_strParamKeys = new string[] { "name", "value"};
            object[] m_objParamValues = new object[] { name, value};
            this.Invoke(m_strMethodName, new HashObject(m_strParamKeys, m_objParamValues), onSuccess);
        }

        public void SetSysValue(string name, string value)
        {
            string m_strMethodName = "SetSysValue";
            string[] m_strParamKeys = new string[] { "name", "value"};
            object[] m_objParamValues = new object[] { name, value};
            this.Invoke(m_strMethodName, new HashObject(m_strParamKeys, m_objParamValues));
        }

        public void GetSysValue(string name, WebServiceSucceedEventHandler<string> onSuccess)
        {
            string m_strMethodName = "GetSysValue";
            string[] m_strParamKeys = new string[] { "name"};
            object[] m_objParamValues = new object[] { name};
            this.Invoke<string>(m_strMethodName, new HashObject(m_strParamKeys, m_objParamValues), onSuccess);
        }

        /// <summary>
        /// Returns whatever string Invoke yields, without conversion.
        /// </summary>
        public string GetSysValue(string name)
        {
            string m_strMethodName = "GetSysValue";
            string[] m_strParamKeys = new string[] { "name"};
            object[] m_objParamValues = new object[] { name};
            return this.Invoke<string>(m_strMethodName, new HashObject(m_strParamKeys, m_objParamValues));
        }
    }
}
