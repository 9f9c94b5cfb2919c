/*
 * Stub for the BillConfigService path with two callback-only calls. GetConfig sends cmode, lmode,
 * vchtype and custom1 and yields an IList. SaveConfig sends an IList back together with lmode and
 * yields a bool.
 */
using System.Collections;
using Carpa.Net;
using Carpa.Collections;

namespace CommonServer.CommonBox.Proxy
{
    public class BillConfigServiceProxy : PageServiceProxy
    {
        /// <summary>
        /// 构造函数
        /// </summary>
        public BillConfigServiceProxy() : base("CommonServer/CommonServer.CommonBox.BillConfigService.ajax") { }

        #region : 异步调用 :

        /// <summary>
        /// 得到配置对象
        /// </summary>
        public void GetConfig(string cmode, int lmode, int vchtype, int custom1, WebServiceSucceedEventHandler<IList> onSuccess)
        {
            // The int arguments are boxed into the object array. Names and values share the same
            // order, cmode first through custom1 last.
            object[] __params = { cmode, lmode, vchtype, custom1 };
            Invoke<IList>("GetConfig", new HashObject(new string[] { "cmode", "lmode", "vchtype", "custom1" }, __params), onSuccess, null);
        } 

        /// <summary>
        /// 保存配置
        /// </summary>
        public void SaveConfig(IList list, int lmode, WebServiceSucceedEventHandler<bool> onSuccess)
        {
            object[] __params = { list, lmode };
            Invoke<bool>("SaveConfig", new HashObject(new string[] { "list", "lmode" }, __params), onSuccess, null);
        } 

        #endregion

    }
}
