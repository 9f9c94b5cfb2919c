/*
 * Client stubs for a pay-allocation setup service. They load the setup for a show type, check
 * whether an account subject is verified, set a system value and save mappings. Every call exists
 * twice: one overload delivers the result to an onSuccess handler, and the other returns it
 * directly (for SetSysValue, it returns nothing). Both overloads of a pair build identical key and
 * value arrays, so a change to one must be copied to the other.
 */
using System.Collections;
using Carpa.Collections;
using Carpa.Net;

namespace IndustryTradeServer.WAManage.BusinessManage.Pay.Proxy
{
    public class GZPayAllotSetupServiceProxy : PageServiceProxy
    {
        public GZPayAllotSetupServiceProxy() : base("IndustryTradeServer/IndustryTradeServer.WAManage.BusinessManage.Pay.GZPayAllotSetupService.ajax") { }

        #region 初始化工资科目设置
        public void GetPayAllotSetup(char cShowType,WebServiceSucceedEventHandler<IList> onSuccess)
        {
            string st = "GetPayAllotSetup";
            string[] sn = { "cShowType" };
            // The char is boxed into the object array and sent as the single value of cShowType.
            object[] sv = { cShowType };
            Invoke<IList>(st, new HashObject(sn, sv), onSuccess);
        }
        public IList GetPayAllotSetup(char cShowType)
        {
            string st = "GetPayAllotSetup";
            string[] sn = { "cShowType" };
            object[] sv = { cShowType };
            return Invoke<IList>(st, new HashObject(sn, sv));
        }
        #endregion

        #region 判断科目是否验证了
        public void IsCheckSubject(string atypeid, WebServiceSucceedEventHandler<bool> onSuccess)
        {
            string st = "IsCheckSubject";
            string[] sn = { "atypeid" };
            object[] sv = { atypeid };
            Invoke<bool>(st, new HashObject(sn, sv), onSuccess);
        }

        public bool IsCheckSubject(string atypeid)
        {
            string st = "IsCheckSubject";
            string[] sn = { "atypeid" };
            object[] sv = { atypeid };
            return Invoke<bool>(st, new HashObject(sn, sv));
        }

        #endregion

        #region 修改系统参数
        public void SetSysValue(string name, string value, WebServiceSucceedEventHandler onSuccess)
        {
            string st = "SetSysValue";
            // name and value are sent as a pair of string keys, and neither SetSysValue overload
            // returns anything to its caller.
            string[] sn = { "name", "value" };
            object[] sv = { name, value };
            Invoke(st, new HashObject(sn, sv), onSuccess);
        }
        public void SetSysValue(string name, string value)
        {
            string st = "SetSysValue";
            string[] sn = { "name", "value" };
            object[] sv = { name, value };
            Invoke(st, new HashObject(sn, sv));
        }
        #endregion

        #region 保存对应关系
        public void SaveData(IList data, WebServiceSucceedEventHandler<bool> onSuccess)
        {
            string st = "SaveData";
            string[] sn = { "data" };
            object[] sv = { data };
            Invoke<bool>(st, new HashObject(sn, sv), onSuccess);
        }

        /// <summary>
        /// Returns the service's bool answer directly to the caller. The whole list in data is sent
        /// as one value.
        /// </summary>
        public bool SaveData(IList data)
        {
            string st = "SaveData";
            string[] sn = { "data" };
            object[] sv = { data };
            return Invoke<bool>(st, new HashObject(sn, sv));
        }

        #endregion
    }
}
