/*
 * Proxy for an account balance query. LoadBalanceData sends an account id, a period number and an
 * extra IHashObject of options in one request. It yields the rows as an untyped IList, either to a
 * handler or as a return value.
 */
using System.Collections.Generic;

using Carpa.Collections;
using Carpa.Net;
using IndustryTradeServer.FAManage.Common.Proxy;

namespace IndustryTradeServer.FAManage.BusinessManage.Proxy
{
    public class SubjectCurBalanceServiceProxy : FAManageServiceProxy
    {
        public SubjectCurBalanceServiceProxy() :
            base("IndustryTradeServer/IndustryTradeServer.FAManage.BusinessManage.SubjectCurBalanceService.ajax")
        { }

        /// <summary>
        /// 获取余额表数据
        /// </summary>
        /// <param name="atypeid">科目Id</param>
        /// <param name="curPeroid">会计期间</param>
        /// <param name="param">科目余额有关参数</param>
        /// <param name="onSuccess">结果函数</param>
        public void LoadBalanceData(string atypeid, int curPeroid, IHashObject param, WebServiceSucceedEventHandler<System.Collections.IList> onSuccess)
        {
            // The three values are paired with their keys by position. For example, atypeid
            // "1001", curPeroid 3 and a param hash become atypeid = "1001", curPeroid = 3 and
            // param = the whole hash. The key keeps the spelling curPeroid.
            this.Invoke<System.Collections.IList>("LoadBalanceData", new HashObject(new string[] { "atypeid", "curPeroid", "param" }, new object[] { atypeid, curPeroid, param }), onSuccess);
        }

        public System.Collections.IList LoadBalanceData(string atypeid, int curPeroid, IHashObject param)
        {
            // Returning form that builds the identical three-key request.
            return this.Invoke<System.Collections.IList>("LoadBalanceData", new HashObject(new string[] { "atypeid", "curPeroid", "param" }, new object[] { atypeid, curPeroid, param }));
        }
    }
}
