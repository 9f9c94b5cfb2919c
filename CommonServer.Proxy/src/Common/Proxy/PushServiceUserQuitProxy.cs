/*
 * Proxy that sends a client id under the key "clientid" to the push service's "UserQuit" method,
 * with or without a callback.
 */
namespace CommonServer.Common.Proxy
{
    using Carpa.Net;
    using Carpa.Collections;
    using CommonServer.Common;


    /// <summary>
    /// 用户退出系统
    /// </summary>
    public class PushServiceUserQuitProxy : PageServiceProxy
    {
        public PushServiceUserQuitProxy():base("CommonServer/CommonServer.Common.PushServiceUserQuit.ajax")
        {
        }

        /// <summary>
        /// 退出当前用户
        /// </summary>
        /// <param name="clientid">客户端连接编号</param>
        /// <param name="onSuccess">回调方法</param>
        public void UserQuit(string clientid, WebServiceSucceedEventHandler onSuccess)
        {
            this.Invoke("UserQuit", new HashObject(
                new string[] { "clientid" },
                new object[] { clientid }),onSuccess);
        }
        /// <summary>
        /// This overload passes no handler to Invoke and returns void, so the caller gets no result
        /// back from it.
        /// </summary>
        public void UserQuit(string clientid)
        {
            this.Invoke("UserQuit", new HashObject(
                new string[] { "clientid" },
                new object[] { clientid }));
        }
    }
}
