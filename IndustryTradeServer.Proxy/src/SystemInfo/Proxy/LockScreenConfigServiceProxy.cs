/*
 * Stubs for a remote lock-screen service that changes or clears the lock-screen password, each
 * passing an int to an onSuccess handler.
 */
using Carpa.Collections;
using Carpa.Net;

namespace IndustryTradeServer.SystemInfo.Proxy
{
    public class LockScreenConfigServiceProxy : PageServiceProxy
    {
        public LockScreenConfigServiceProxy() : base("IndustryTradeServer/IndustryTradeServer.SystemInfo.LockScreenConfigService.ajax") { }

        #region 修改锁屏密码
        /// <summary>
        /// 修改锁屏密码
        /// </summary>
        /// <param name="onSuccess"></param>
        public void LockScrPassword(string oldPass, string newPass, WebServiceSucceedEventHandler<int> onSuccess)
        {
            string st = "LockScrPassword";
            // oldPass and newPass go out as two separate keys, in the same order as their values,
            // and the int outcome is passed to onSuccess.
            string[] sn = { "oldPass", "newPass" };
            object[] sv = { oldPass, newPass};
            Invoke<int>(st, new HashObject(sn, sv), onSuccess);
        }
        #endregion

        #region 清除锁屏密码
        public void DeletePassword(WebServiceSucceedEventHandler<int> onSuccess)
        {
            Invoke<int>("DeletePassword", new HashObject(), onSuccess);
        }
        #endregion
    }
}
