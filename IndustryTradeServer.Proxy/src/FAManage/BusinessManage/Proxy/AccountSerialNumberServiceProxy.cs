/*
 * Forwards calls to the remote AccountSerialNumberService, one method name per operation, with
 * each argument placed in a HashObject under a key that spells the parameter name. Every operation
 * has two overloads: a callback overload that returns void and delivers the result to onSuccess,
 * and a twin that returns the result from Invoke. The period checks and P_CW_CleanUpAccount take
 * an int period, while P_CW_AccountSerialNumber and CheckVoucherFromOne send an empty HashObject.
 * The class declares no fields, so it carries no state of its own between calls.
 */
namespace IndustryTradeServer.FAManage.BusinessManage.Proxy
{
    using Carpa.Collections;
    using Carpa.Net;
    
    public class AccountSerialNumberServiceProxy : PageServiceProxy
    {
        /// <summary>
        /// Only the service path is handed to the base class. The methods below supply just method
        /// names and arguments.
        /// </summary>
        public AccountSerialNumberServiceProxy()
            : base("IndustryTradeServer/IndustryTradeServer.FAManage.BusinessManage.AccountSerialNumberService.ajax")
        {
        }

        /// <summary>
        /// Renaming the C# parameter is harmless, but changing the key string changes the name the
        /// value is sent under.
        /// </summary>
        public void GetSysValue(string subname, WebServiceSucceedEventHandler<int> onSuccess)
        {
            string m_strMethodName = "GetSysValue";
            string[] m_strParamKeys = new string[] { "subname"};
            object[] m_objParamValues = new object[] { subname};
            this.Invoke<int>(m_strMethodName, new HashObject(m_strParamKeys, m_objParamValues), onSuccess);
        }

        public int GetSysValue(string subname)
        {
            string m_strMethodName = "GetSysValue";
            string[] m_strParamKeys = new string[] { "subname"};
            object[] m_objParamValues = new object[] { subname};
            return this.Invoke<int>(m_strMethodName, new HashObject(m_strParamKeys, m_objParamValues));
        }

        /// <summary>
        /// Period is boxed into the object array as an int, and the key keeps the capital P of the
        /// parameter name.
        /// </summary>
        public void CheckPeriodIsCheckOut(int Period, WebServiceSucceedEventHandler<bool> onSuccess)
        {
            string m_strMethodName = "CheckPeriodIsCheckOut";
            string[] m_strParamKeys = new string[] { "Period"};
            object[] m_objParamValues = new object[] { Period};
            this.Invoke<bool>(m_strMethodName, new HashObject(m_strParamKeys, m_objParamValues), onSuccess);
        }

        public bool CheckPeriodIsCheckOut(int Period)
        {
            string m_strMethodName = "CheckPeriodIsCheckOut";
            string[] m_strParamKeys = new string[] { "Period"};
            object[] m_objParamValues = new object[] { Period};
            return this.Invoke<bool>(m_strMethodName, new HashObject(m_strParamKeys, m_objParamValues));
        }

        public void CheckPeriodHasVoucher(int Period, WebServiceSucceedEventHandler<bool> onSuccess)
        {
            string m_strMethodName = "CheckPeriodHasVoucher";
            string[] m_strParamKeys = new string[] { "Period"};
            object[] m_objParamValues = new object[] { Period};
            this.Invoke<bool>(m_strMethodName, new HashObject(m_strParamKeys, m_objParamValues), onSuccess);
        }

        public bool CheckPeriodHasVoucher(int Period)
        {
            string m_strMethodName = "CheckPeriodHasVoucher";
            string[] m_strParamKeys = new string[] { "Period"};
            object[] m_objParamValues = new object[] { Period};
            return this.Invoke<bool>(m_strMethodName, new HashObject(m_strParamKeys, m_objParamValues));
        }

        /// <summary>
        /// The int result of the remote P_CW_CleanUpAccount call is passed through unchanged, and
        /// this proxy attaches no meaning to its value.
        /// </summary>
        public void P_CW_CleanUpAccount(int Period, WebServiceSucceedEventHandler<int> onSuccess)
        {
            string m_strMethodName = "P_CW_CleanUpAccount";
            string[] m_strParamKeys = new string[] { "Period"};
            object[] m_objParamValues = new object[] { Period};
            this.Invoke<int>(m_strMethodName, new HashObject(m_strParamKeys, m_objParamValues), onSuccess);
        }

        public int P_CW_CleanUpAccount(int Period)
        {
            string m_strMethodName = "P_CW_CleanUpAccount";
            string[] m_strParamKeys = new string[] { "Period"};
            object[] m_objParamValues = new object[] { Period};
            return this.Invoke<int>(m_strMethodName, new HashObject(m_strParamKeys, m_objParamValues));
        }

        /// <summary>
        /// No arguments are sent. The HashObject is still created because every Invoke call in
        /// these proxies takes one.
        /// </summary>
        public void P_CW_AccountSerialNumber(WebServiceSucceedEventHandler<int> onSuccess)
        {
            this.Invoke<int>("P_CW_AccountSerialNumber", new HashObject(), onSuccess);
        }

        public int P_CW_AccountSerialNumber()
        {
            return this.Invoke<int>("P_CW_AccountSerialNumber", new HashObject());
        }

        /// <summary>
        /// Follows the same no-argument pattern as P_CW_AccountSerialNumber, with a bool result.
        /// </summary>
        public void CheckVoucherFromOne(WebServiceSucceedEventHandler<bool> onSuccess)
        {
            this.Invoke<bool>("CheckVoucherFromOne", new HashObject(), onSuccess);
        }

        public bool CheckVoucherFromOne()
        {
            return this.Invoke<bool>("CheckVoucherFromOne", new HashObject());
        }
    }
}
