/*
 * Abstract base for list-page proxies, where a subclass supplies the service path. The calls here
 * send either a pair of strings or one IHashObject to the inherited Invoke. IsDBToPager and
 * GetBaseFullPath have callback and returning forms, while LoadBaseInfoTree, DeleteBase and
 * BaseIsDeleted are callback only.
 */
using Carpa.Net;
using Carpa.Collections;

namespace CommonServer.Report.Proxy
{
    public abstract class BaseListServiceProxy : PageServiceProxy
    {
        /// <summary>
        /// 构造函数
        /// </summary>
        protected BaseListServiceProxy(string servicePath) : base(servicePath) { }

        #region : 异步调用 :

        /// <summary>
        /// 判断是否是ToPager
        /// </summary>
        public void IsDBToPager(WebServiceSucceedEventHandler<bool> onSuccess)
        {
            // IsDBToPager takes no arguments, so an empty HashObject is built for each call.
            Invoke<bool>("IsDBToPager", new HashObject(), onSuccess, null);
        } 

        /// <summary>
        /// 加载树
        /// </summary>
        public void LoadBaseInfoTree(IHashObject param, WebServiceSucceedEventHandler<IHashObject> onSuccess)
        {
            object[] __params = { param };
            Invoke<IHashObject>("LoadBaseInfoTree", new HashObject(new string[] { "param" }, __params), onSuccess, null);
        } 

        /// <summary>
        /// Callback form of GetBaseFullPath; the string result is handed to onSuccess.
        /// </summary>
        public void GetBaseFullPath(IHashObject param, WebServiceSucceedEventHandler<string> onSuccess)
        {
            object[] __params = { param };
            Invoke<string>("GetBaseFullPath", new HashObject(new string[] { "param" }, __params), onSuccess, null);
        } 

        /// <summary>
        /// 删除资料
        /// </summary>
        public void DeleteBase(string baseType, string typeId, WebServiceSucceedEventHandler<bool> onSuccess)
        {
            object[] __params = { baseType, typeId };
            // DeleteBase yields a bool through its handler. BaseIsDeleted below sends the same two
            // keys in the same order but uses the untyped handler.
            Invoke<bool>("DeleteBase", new HashObject(new string[] { "baseType", "typeId" }, __params), onSuccess, null);
        } 

        /// <summary>
        /// 删除时判断资料是否被使用
        /// </summary>
        public void BaseIsDeleted(string baseType, string typeId, WebServiceSucceedEventHandler onSuccess)
        {
            object[] __params = { baseType, typeId };
            Invoke("BaseIsDeleted", new HashObject(new string[] { "baseType", "typeId" }, __params), onSuccess, null);
        } 

        #endregion

        #region : 同步调用 :

        /// <summary>
        /// 判断是否是ToPager[同步]
        /// </summary>
        public bool IsDBToPager()
        {
            // The direct form returns Invoke's bool itself and, like the callback form, builds a
            // fresh empty map on each call.
            return Invoke<bool>("IsDBToPager", new HashObject());
        } 

        /// <summary>
        /// 获取资料完整名称[同步]
        /// </summary>
        public string GetBaseFullPath(IHashObject param)
        {
            object[] __params = { param };
            return Invoke<string>("GetBaseFullPath", new HashObject(new string[] { "param" }, __params));
        } 

        #endregion

    }
}
