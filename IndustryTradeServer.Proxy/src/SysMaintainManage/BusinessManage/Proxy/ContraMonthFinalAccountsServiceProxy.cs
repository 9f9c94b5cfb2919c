/*
 * Client proxy for the reverse month-end service. It forwards one string argument to
 * DoUnFinalAccounts and gets back an int, either through a callback or as a return value.
 */
using Carpa.Collections;
using Carpa.Net;

namespace IndustryTradeServer.SysMaintainManage.BusinessManage.Proxy
{
    /// <summary>
    /// 反月结服务ContraMonthFinalAccountsService类的代理
    /// </summary>
    public class ContraMonthFinalAccountsServiceProxy : PageServiceProxy
    {
        /// <summary>
        /// 构造代理
        /// </summary>
        public ContraMonthFinalAccountsServiceProxy() : base("IndustryTradeServer/IndustryTradeServer.SysMaintainManage.BusinessManage.ContraMonthFinalAccountsService.ajax") { }

        /// <summary>
        /// 处理反月结
        /// </summary>
        /// <param name="data">会计月日志的序表改名（引用前面档案）</param>
        /// <param name="onSuccess">回调方法</param>
        public void DoUnFinalAccounts(string data,
             WebServiceSucceedEventHandler<int> onSuccess)
        {
            // The string is sent under the key "data", and the int result goes to onSuccess.
            this.Invoke<int>("DoUnFinalAccounts", new HashObject(new string[] { "data" }, new object[] { data }),
                onSuccess, null);
        }

        /// <summary>
        /// 处理反月结
        /// </summary>
        /// <param name="data">会计月日志的序表改名（引用前面档案）</param>
        public int DoUnFinalAccounts(string data)
        {
            // Sends the same request and returns the int from Invoke.
            return this.Invoke<int>("DoUnFinalAccounts", new HashObject(new string[] { "data" }, new object[] { data }));
        }

    }
}
