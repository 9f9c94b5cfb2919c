/*
 * Shared base for sales gather report proxies. A subclass supplies its service path, and this
 * class adds calls that send a one-key argument table to that path. GetBrandTFullName and
 * CheckRights each come in a callback form and a returning form, while HasLimit has only the
 * callback form.
 */
using CommonServer.Report.Proxy;
using Carpa.Net;
using Carpa.Collections;

namespace  IndustryTradeServer.SaleManage.Report.Proxy
{
    public abstract class SellGatherBaseServiceProxy : GatherReportParentServiceProxy
    {
        /// <summary>
        /// The path is passed on unchanged, so each subclass decides which endpoint these shared
        /// calls reach; DTypeSaleArrangeMentPostServiceProxy, for example, passes its own .ajax
        /// path.
        /// </summary>
        protected SellGatherBaseServiceProxy(string servicePath) : base(servicePath)
        {
            
        }
        /// <summary>
        /// 得到品牌全名
        /// </summary>
        public void GetBrandTFullName(string typeid, WebServiceSucceedEventHandler<string> onSuccess)
        {
            // The key array and value array are parallel, so "typeid" pairs with the typeid
            // argument at index 0.
            Invoke<string>("GetBrandTFullName", new HashObject(new string[]{"typeid"},new object[]{typeid}),onSuccess);
        }
        /// <summary>
        /// 得到品牌全名
        /// </summary>
        public string GetBrandTFullName(string typeid)
        {
            return Invoke<string>("GetBrandTFullName", new HashObject(new string[]{"typeid"},new object[]{typeid}));
        }
        /// <summary>
        /// 验证权限
        /// </summary>
        public void CheckRights(int functionNo, WebServiceSucceedEventHandler<IHashObject> onSuccess)
        {
            // functionNo is an int boxed into the object array, and the reply reaches onSuccess as
            // an IHashObject.
            Invoke<IHashObject>("CheckRights", new HashObject(new string[]{"functionNo"},new object[]{functionNo}),onSuccess);
        }
        /// <summary>
        /// 验证权限
        /// </summary>
        public IHashObject CheckRights(int functionNo)
        {
            return Invoke<IHashObject>("CheckRights", new HashObject(new string[]{"functionNo"},new object[]{functionNo}));
        }
        /// <summary>
        /// 验证权限
        /// </summary>
        public void HasLimit(int functionNo, WebServiceSucceedEventHandler<IHashObject> onSuccess)
        {
            // Sends the same "functionNo" table as CheckRights under a different remote method
            // name, and has no returning overload.
            Invoke<IHashObject>("HasLimit", new HashObject(new string[]{"functionNo"},new object[]{functionNo}),onSuccess);
        }
    }
}
