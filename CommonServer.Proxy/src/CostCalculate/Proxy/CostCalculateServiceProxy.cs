/*
 * Proxy for the cost calculation service, exposing reads and writes of a system setting, the
 * current period number, and a check on whether opening balances are complete. Calls go through
 * the inherited Invoke with fixed operation names; the read operations have both a callback
 * overload and a returning overload, while SetSysValue has only a callback form.
 */
using Carpa.Net;
using Carpa.Collections;

namespace CommonServer.CostCalculate.Proxy
{
    public class CostCalculateServiceProxy : PageServiceProxy
    {
        public CostCalculateServiceProxy()
            : base("CommonServer/CommonServer.CostCalculate.CostCalculateService.ajax")
        {
        }

        #region 系统配置取值
        /// <summary>
        /// 获取系统配置值
        /// </summary>
        /// <param name="Name"></param>
        /// <param name="onSuccess"></param>
        public void GetSysValue(string Name, WebServiceSucceedEventHandler<string> onSuccess)
        {
            // The setting's Name is sent under the key "Name"; the string value comes back through
            // onSuccess.
            this.Invoke<string>("GetSysValue", new HashObject(new string[] { "Name" }, new object[] { Name }), onSuccess, null);
        }

        public string GetSysValue(string Name)
        {
            return this.Invoke<string>("GetSysValue", new HashObject(new string[] { "Name" }, new object[] { Name }));
        }

        /// <summary>
        /// 设置系统配置值
        /// </summary>
        /// <param name="Value"></param>
        /// <param name="onSuccess"></param>
        public void SetSysValue(string Value, WebServiceSucceedEventHandler onSuccess)
        {
            // Only a Value is sent, under the key "Value", and no result is passed back, since the
            // non-generic Invoke is used.
            this.Invoke("SetSysValue", new HashObject(new string[] { "Value" }, new object[] { Value }), onSuccess, null);
        }

        #endregion
        /// <summary>
        /// 获得进销存当前期间
        /// </summary>
        /// <param name="onSuccess"></param>
        public void GetJxcPeriod(WebServiceSucceedEventHandler<int> onSuccess)
        {
            // No arguments are needed, so an empty HashObject is sent; the period comes back as an
            // int.
            this.Invoke<int>("GetJxcPeriod", new HashObject(), onSuccess, null);
        }

        public int GetJxcPeriod()
        {
            return this.Invoke<int>("GetJxcPeriod", new HashObject());
        }

        /// <summary>
        /// 判断是否期初完毕
        /// </summary>
        /// <param name="onSuccess"></param>
        public void CheckIniOver(WebServiceSucceedEventHandler<bool> onSuccess)
        {
            this.Invoke<bool>("CheckIniOver", new HashObject(), onSuccess, null);
        }

        public bool CheckIniOver()
        {
            // Returns the bool from Invoke directly; the callback overload above sends the same
            // empty request.
            return this.Invoke<bool>("CheckIniOver", new HashObject());
        }
    }
}
