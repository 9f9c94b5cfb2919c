/*
 * Loads grid rows for a period and updates one value through the remote MoneyStreamIniService.
 * Each operation has a callback overload and a direct overload, and the update sends four named
 * values and returns nothing.
 */
namespace IndustryTradeServer.FAManage.Report.Proxy
{
    using System.Collections;
    using IndustryTradeServer.FAManage.Common.Proxy;
    using Carpa.Collections;
    using Carpa.Net;
    
    public class MoneyStreamIniServiceProxy : FAManageServiceProxy
    {
        public MoneyStreamIniServiceProxy()
            : base("IndustryTradeServer/IndustryTradeServer.FAManage.Report.MoneyStreamIniService.ajax")
        {
        }

        /// <summary>
        /// nPeriod is the only argument, and the rows come back as an IList through onSuccess.
        /// </summary>
        public void LoadGridData(int nPeriod, WebServiceSucceedEventHandler<IList> onSuccess)
        {
            string m_strMethodName = "LoadGridData";
            string[] m_strParamKeys = new string[] { "nPeriod"};
            object[] m_objParamValues = new object[] { nPeriod};
            this.Invoke<IList>(m_strMethodName, new HashObject(m_strParamKeys, m_objParamValues), onSuccess);
        }

        public IList LoadGridData(int nPeriod)
        {
            string m_strMethodName = "LoadGridData";
            string[] m_strParamKeys = new string[] { "nPeriod"};
            object[] m_objParamValues = new object[] { nPeriod};
            return this.Invoke<IList>(m_strMethodName, new HashObject(m_strParamKeys, m_objParamValues));
        }

        public void UpdateMoneyStreamType(bool isDebit, int nid, int nPeriod, double dTotal, WebServiceSucceedEventHandler onSuccess)
        {
            string m_strMethodName = "UpdateMoneyStreamType";
            // The four keys and four values are paired by index: isDebit, nid, nPeriod, dTotal.
            // For example, a call with (true, 5, 3, 120.5) sends isDebit=true, nid=5, nPeriod=3
            // and dTotal=120.5, while reordering only one array would send values under the wrong
            // names.
            string[] m_strParamKeys = new string[] { "isDebit", "nid", "nPeriod", "dTotal"};
            object[] m_objParamValues = new object[] { isDebit, nid, nPeriod, dTotal};
            this.Invoke(m_strMethodName, new HashObject(m_strParamKeys, m_objParamValues), onSuccess);
        }

        public void UpdateMoneyStreamType(bool isDebit, int nid, int nPeriod, double dTotal)
        {
            string m_strMethodName = "UpdateMoneyStreamType";
            string[] m_strParamKeys = new string[] { "isDebit", "nid", "nPeriod", "dTotal"};
            object[] m_objParamValues = new object[] { isDebit, nid, nPeriod, dTotal};
            // The direct overload is void as well, so nothing about the update comes back to the
            // caller.
            this.Invoke(m_strMethodName, new HashObject(m_strParamKeys, m_objParamValues));
        }
    }
}
