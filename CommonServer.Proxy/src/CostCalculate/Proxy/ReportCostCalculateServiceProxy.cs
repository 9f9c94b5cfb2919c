/*
 * Queries a cost-calculation report service through two remote calls, each offered in callback and
 * returning forms. CheckIniOver sends no arguments and answers with a bool. GetPtypeNameAndCode
 * sends one id string and receives an IList.
 */
using System.Collections;
using System.Collections.Generic;
using Carpa.Collections;
using Carpa.Net;
namespace CommonServer.CostCalculate.Proxy
{
    public class ReportCostCalculateServiceProxy : PageServiceProxy
    {
        public ReportCostCalculateServiceProxy()
            : base("CommonServer/CommonServer.CostCalculate.ReportCostCalculateService.ajax")
        {
        }
        /// <summary>
        /// 判断成本计算初始化是否已做了
        /// </summary>
        public void CheckIniOver(WebServiceSucceedEventHandler<bool> onSuccess)
        {
            // An empty HashObject is sent because the remote method takes no parameters.
            this.Invoke<bool>("CheckIniOver", new HashObject(), onSuccess);
        }
        /// <summary>
        /// 判断成本计算初始化是否已做了
        /// </summary>
        public bool CheckIniOver()
        {
            return this.Invoke<bool>("CheckIniOver", new HashObject());
        }
        /// <summary>
        /// 获取存货细目名称和编码
        /// </summary>
        public void GetPtypeNameAndCode(string Ptypeid, WebServiceSucceedEventHandler<IList> onSuccess)
        {
            // The key is "Ptypeid", spelled exactly like the C# parameter; the server matches on
            // this string, not on the C# name.
            this.Invoke<IList>("GetPtypeNameAndCode", new HashObject(new string[]{"Ptypeid"}, new object[]{Ptypeid}), onSuccess);
        }
        /// <summary>
        /// 获取存货细目名称和编码
        /// </summary>
        public IList GetPtypeNameAndCode(string Ptypeid)
        {
            return this.Invoke<IList>("GetPtypeNameAndCode", new HashObject(new string[]{"Ptypeid"}, new object[]{Ptypeid}));
        }
    }
}
