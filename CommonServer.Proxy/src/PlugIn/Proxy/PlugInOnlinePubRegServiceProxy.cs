/*
 * Stub for the PlugInOnlinePubRegService path. SubmitRegister sends an IHashObject under the key
 * data, in both a callback form and a returning form. AddPlugInInfo sends three strings and exists
 * only as a callback call with no declared result type.
 */
using Carpa.Net;
using Carpa.Collections;

namespace CommonServer.PlugIn.Proxy
{
    public class PlugInOnlinePubRegServiceProxy : PageServiceProxy
    {
        /// <summary>
        /// 构造函数
        /// </summary>
        public PlugInOnlinePubRegServiceProxy() : base("CommonServer/CommonServer.PlugIn.PlugInOnlinePubRegService.ajax") { }

        #region : 异步调用 :

        /// <summary>
        ///  提交注册的函数
        /// </summary>
        public void SubmitRegister(IHashObject data, WebServiceSucceedEventHandler<IHashObject> onSuccess)
        {
            object[] __params = { data };
            Invoke<IHashObject>("SubmitRegister", new HashObject(new string[] { "data" }, __params), onSuccess, null);
        } 

        /// <summary>
        ///  添加插件信息的函数
        /// </summary>
        public void AddPlugInInfo(string AFileName, string APlugInCaption, string ADeveloperName, WebServiceSucceedEventHandler onSuccess)
        {
            // The three names follow the same order as the values, AFileName first and
            // ADeveloperName last; changing one array without the other breaks the index pairing.
            object[] __params = { AFileName, APlugInCaption, ADeveloperName };
            Invoke("AddPlugInInfo", new HashObject(new string[] { "AFileName", "APlugInCaption", "ADeveloperName" }, __params), onSuccess, null);
        } 

        #endregion

        #region : 同步调用 :

        /// <summary>
        ///  提交注册的函数[同步]
        /// </summary>
        public IHashObject SubmitRegister(IHashObject data)
        {
            object[] __params = { data };
            // Returning form of SubmitRegister: same key, with the result returned instead of
            // passed to a handler.
            return Invoke<IHashObject>("SubmitRegister", new HashObject(new string[] { "data" }, __params));
        } 

        #endregion

    }
}
