/*
 * Stub for the UserDefinedSetService path. GetList yields an IList for an IHashObject argument,
 * and DelUserDefined sends an IHashObject with an untyped handler; both are callback only.
 * CheckUserDefinedExists and IsDBToPager each have a callback form and a returning form, and both
 * yield a bool.
 */
using System.Collections;
using Carpa.Net;
using Carpa.Collections;

namespace CommonServer.Selector.Proxy
{
    /// <summary>
    /// The class derives from PageServiceProxy directly, so its IsDBToPager is separate from the
    /// one in BaseListServiceProxy, though both send the same name with an empty map.
    /// </summary>
    public class UserDefinedSetServiceProxy : PageServiceProxy
    {
        /// <summary>
        /// 构造函数
        /// </summary>
        public UserDefinedSetServiceProxy() : base("CommonServer/CommonServer.Selector.UserDefinedSetService.ajax") { }

        #region : 异步调用 :

        /// <summary>
        /// 获取列表
        /// </summary>
        public void GetList(IHashObject pa, WebServiceSucceedEventHandler<IList> onSuccess)
        {
            object[] __params = { pa };
            Invoke<IList>("GetList", new HashObject(new string[] { "pa" }, __params), onSuccess, null);
        } 

        /// <summary>
        /// 删除表格定义
        /// </summary>
        public void DelUserDefined(IHashObject param, WebServiceSucceedEventHandler onSuccess)
        {
            object[] __params = { param };
            Invoke("DelUserDefined", new HashObject(new string[] { "param" }, __params), onSuccess, null);
        } 

        /// <summary>
        /// Callback form of the existence check: the id string goes under the key id, and the bool
        /// result reaches onSuccess.
        /// </summary>
        public void CheckUserDefinedExists(string id, WebServiceSucceedEventHandler<bool> onSuccess)
        {
            object[] __params = { id };
            Invoke<bool>("CheckUserDefinedExists", new HashObject(new string[] { "id" }, __params), onSuccess, null);
        } 

        /// <summary>
        /// 判断是否是ToPager
        /// </summary>
        public void IsDBToPager(WebServiceSucceedEventHandler<bool> onSuccess)
        {
            Invoke<bool>("IsDBToPager", new HashObject(), onSuccess, null);
        } 

        #endregion

        #region : 同步调用 :

        /// <summary>
        /// Returning form of the same check. It sends an identical single-entry map and gives the
        /// bool back directly.
        /// </summary>
        public bool CheckUserDefinedExists(string id)
        {
            object[] __params = { id };
            return Invoke<bool>("CheckUserDefinedExists", new HashObject(new string[] { "id" }, __params));
        } 

        /// <summary>
        /// 判断是否是ToPager[同步]
        /// </summary>
        public bool IsDBToPager()
        {
            return Invoke<bool>("IsDBToPager", new HashObject());
        } 

        #endregion

    }
}
