/*
 * Stub whose single call, CheckPsw, sends the password string under the key password and hands the
 * service's int result to onSuccess; there is no direct form.
 */
using Carpa.Net;
using Carpa.Collections;

namespace CommonServer.CommonBox.Proxy
{
    public class InputPrintPassServiceProxy : PageServiceProxy
    {
        /// <summary>
        /// 构造函数
        /// </summary>
        public InputPrintPassServiceProxy() : base("CommonServer/CommonServer.CommonBox.InputPrintPassService.ajax") { }

        #region : 异步调用 :

        /// <summary>
        ///  检查密码的函数
        /// </summary>
        public void CheckPsw(string password, WebServiceSucceedEventHandler<int> onSuccess)
        {
            // A null password becomes a null entry in the array; nothing here checks it.
            object[] __params = { password };
            Invoke<int>("CheckPsw", new HashObject(new string[] { "password" }, __params), onSuccess, null);
        } 

        #endregion

    }
}
