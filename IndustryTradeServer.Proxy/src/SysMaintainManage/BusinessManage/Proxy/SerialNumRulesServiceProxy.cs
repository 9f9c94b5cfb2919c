/*
 * Proxy for the SerialNumRules service, grouping calls that load the rule tree, change a rule,
 * build a serial number and ask about a rule's length or deleted state. LoadTreeData and GetSNLex
 * have both a handler form and a direct-return form, while the rest report back only through
 * onSuccess. GetVchSN is the only call here with more than one argument, and the System import is
 * there for its DateTime parameter.
 */
using System;
using Carpa.Collections;
using Carpa.Net;

namespace IndustryTradeServer.SysMaintainManage.BusinessManage.Proxy
{
    public class SerialNumRulesServiceProxy : PageServiceProxy
    {
        public SerialNumRulesServiceProxy() : base("IndustryTradeServer/IndustryTradeServer.SysMaintainManage.BusinessManage.SerialNumRulesService.ajax") { }

        /// <summary>
        /// 得到序列号表数据
        /// </summary>
        /// <param name="onSuccess">委托参数：IHashObject类型。</param>
        public void LoadTreeData(WebServiceSucceedEventHandler<IHashObject> onSuccess)
        {
            this.Invoke<IHashObject>("LoadTreeData", new HashObject(), onSuccess);
        }

        public IHashObject LoadTreeData()
        {
            return this.Invoke<IHashObject>("LoadTreeData", new HashObject());
        }


        /// <summary>
        /// 修改序列号规则表
        /// </summary>
        /// <param name="param">参数：IHashObject类型。</param>
        /// <param name="onSuccess">委托参数：Object类型。</param>
        public void ModifySerialNumber(IHashObject param, WebServiceSucceedEventHandler onSuccess)
        {
            // Uses the non-generic handler, so no typed result is delivered to the caller.
            this.Invoke("ModifySerialNumber", new HashObject(new string[] { "param" }, param), onSuccess);
        }

        /// <summary>
        /// 得到序列号
        /// </summary>
        /// <param name="snFormat">参数：序列号规则。</param>
        /// <param name="billDate">参数：单据日期。</param>
        /// <param name="maxNo">最大序列号。</param>
        /// <param name="onSuccess">委托参数：string类型。</param>
        public void GetVchSN(string snFormat, DateTime billDate, int maxNo, WebServiceSucceedEventHandler<string> onSuccess)
        {
            // snFormat, billDate and maxNo are sent under keys of the same names and in that
            // order. The DateTime goes into the HashObject without conversion.
            this.Invoke<string>("GetVchSN", new HashObject(new string[] { "snFormat", "billDate", "maxNo" }, snFormat, billDate, maxNo), onSuccess);
        }

        /// <summary>
        /// 取序列号
        /// </summary>
        /// <param name="id">参数：int类型。</param>
        /// <param name="onSuccess">委托参数：IHashObject类型。</param>
        public void GetSeriaNumber(int id, WebServiceSucceedEventHandler<IHashObject> onSuccess)
        {
            // GetSeriaNumber and GetSNLex both key their int as "id", the same key CheckSNDeleted
            // uses.
            this.Invoke<IHashObject>("GetSeriaNumber", new HashObject(new string[] { "id" }, id), onSuccess);
        }

        /// <summary>
        /// 得到序列长度
        /// </summary>
        /// <param name="id">参数：int类型。</param>
        /// <param name="onSuccess">委托参数：int类型。</param>
        public void GetSNLex(int id, WebServiceSucceedEventHandler<int> onSuccess)
        {
            this.Invoke<int>("GetSNLex", new HashObject(new string[] { "id" }, id), onSuccess);
        }

        public int GetSNLex(int id)
        {
            // Direct-return twin of the handler overload above: the int arrives as the return
            // value of Invoke.
            return this.Invoke<int>("GetSNLex", new HashObject(new string[] { "id" }, id));
        }

        /// <summary>
        /// 检查序列号是否已删除
        /// </summary>
        /// <param name="id">参数：int类型。</param>
        /// <param name="onSuccess">委托参数：Object类型。</param>
        public void CheckSNDeleted(int id, WebServiceSucceedEventHandler onSuccess)
        {
            this.Invoke("CheckSNDeleted", new HashObject(new string[] { "id" }, id), onSuccess);
        }
    }
}
