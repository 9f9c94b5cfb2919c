/*
 * Forwards calls to the remote iniArApEditService, one method name per operation, with each
 * argument placed in a HashObject under a key spelled like the parameter. Most operations come in
 * pairs: one hands the result to an onSuccess callback and returns void, the other returns the
 * result directly. ModifyArAp has only the callback form. The class declares no fields, so it
 * carries no state of its own from one call to the next.
 */
namespace IndustryTradeServer.CAManage.IniData.Proxy
{
    using Carpa.Collections;
    using Carpa.Net;
    
    public class iniArApEditServiceProxy : PageServiceProxy
    {
        public iniArApEditServiceProxy()
            : base("IndustryTradeServer/IndustryTradeServer.CAManage.IniData.iniArApEditService.ajax")
        {
        }

        /// <summary>
        /// Only a callback form exists here, so a caller cannot get the bool back as a return value
        /// from this proxy.
        /// </summary>
        public void ModifyArAp(IHashObject param, WebServiceSucceedEventHandler<bool> onSuccess)
        {
            string m_strMethodName = "ModifyArAp";
            // Keys and values are parallel arrays, with the key at each index naming the value at
            // the same index. Adding a parameter means extending both arrays in the same order.
            string[] m_strParamKeys = new string[] { "param"};
            object[] m_objParamValues = new object[] { param};
            this.Invoke<bool>(m_strMethodName, new HashObject(m_strParamKeys, m_objParamValues), onSuccess);
        }

        public void CheckBtypeExist(string btypeid, WebServiceSucceedEventHandler<bool> onSuccess)
        {
            string m_strMethodName = "CheckBtypeExist";
            string[] m_strParamKeys = new string[] { "btypeid"};
            object[] m_objParamValues = new object[] { btypeid};
            this.Invoke<bool>(m_strMethodName, new HashObject(m_strParamKeys, m_objParamValues), onSuccess);
        }

        /// <summary>
        /// Sends the same method name and key as the callback overload above, but returns the bool
        /// from Invoke instead.
        /// </summary>
        public bool CheckBtypeExist(string btypeid)
        {
            string m_strMethodName = "CheckBtypeExist";
            string[] m_strParamKeys = new string[] { "btypeid"};
            object[] m_objParamValues = new object[] { btypeid};
            return this.Invoke<bool>(m_strMethodName, new HashObject(m_strParamKeys, m_objParamValues));
        }

        /// <summary>
        /// The remote method takes no arguments, so an empty HashObject is sent.
        /// </summary>
        public void CheckIniOver(WebServiceSucceedEventHandler<bool> onSuccess)
        {
            this.Invoke<bool>("CheckIniOver", new HashObject(), onSuccess);
        }

        public bool CheckIniOver()
        {
            return this.Invoke<bool>("CheckIniOver", new HashObject());
        }

        /// <summary>
        /// The result arrives as a string, and the proxy does no conversion on it.
        /// </summary>
        public void GetBtypeARAPTotal00(string btypeid, WebServiceSucceedEventHandler<string> onSuccess)
        {
            string m_strMethodName = "GetBtypeARAPTotal00";
            string[] m_strParamKeys = new string[] { "btypeid"};
            object[] m_objParamValues = new object[] { btypeid};
            this.Invoke<string>(m_strMethodName, new HashObject(m_strParamKeys, m_objParamValues), onSuccess);
        }

        public string GetBtypeARAPTotal00(string btypeid)
        {
            string m_strMethodName = "GetBtypeARAPTotal00";
            string[] m_strParamKeys = new string[] { "btypeid"};
            object[] m_objParamValues = new object[] { btypeid};
            return this.Invoke<string>(m_strMethodName, new HashObject(m_strParamKeys, m_objParamValues));
        }
    }
}
