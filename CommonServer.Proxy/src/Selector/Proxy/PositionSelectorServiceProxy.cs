/*
 * Stub for the PositionSelectorService path with a read and a write of one value keyed by the int
 * conId. GetSysCon yields a bool, and SetSysCon sends a bool. Each is offered as a callback call
 * and as a direct call.
 */
using Carpa.Net;
using Carpa.Collections;

namespace CommonServer.Selector.Proxy
{
    public class PositionSelectorServiceProxy : PageServiceProxy
    {
        /// <summary>
        /// 构造函数
        /// </summary>
        public PositionSelectorServiceProxy() : base("CommonServer/CommonServer.Selector.PositionSelectorService.ajax") { }

        #region : 异步调用 :

        /// <summary>
        /// 获取系统常量
        /// </summary>
        public void GetSysCon(int conId, WebServiceSucceedEventHandler<bool> onSuccess)
        {
            object[] __params = { conId };
            Invoke<bool>("GetSysCon", new HashObject(new string[] { "conId" }, __params), onSuccess, null);
        } 

        /// <summary>
        /// 设置系统常量
        /// </summary>
        public void SetSysCon(int conId, bool value, WebServiceSucceedEventHandler onSuccess)
        {
            object[] __params = { conId, value };
            // SetSysCon uses the non-generic Invoke, so no result type is declared for its
            // handler. conId and value keep matching positions in the two arrays.
            Invoke("SetSysCon", new HashObject(new string[] { "conId", "value" }, __params), onSuccess, null);
        } 

        #endregion

        #region : 同步调用 :

        /// <summary>
        /// 获取系统常量[同步]
        /// </summary>
        public bool GetSysCon(int conId)
        {
            object[] __params = { conId };
            return Invoke<bool>("GetSysCon", new HashObject(new string[] { "conId" }, __params));
        } 

        /// <summary>
        /// 设置系统常量[同步]
        /// </summary>
        public void SetSysCon(int conId, bool value)
        {
            object[] __params = { conId, value };
            // The direct form of SetSysCon returns void, so whatever Invoke produces, if anything,
            // is not passed back to the caller.
            Invoke("SetSysCon", new HashObject(new string[] { "conId", "value" }, __params));
        } 

        #endregion

    }
}
