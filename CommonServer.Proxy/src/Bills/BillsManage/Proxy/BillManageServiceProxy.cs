/*
 * Abstract base for bill-management proxies: a subclass supplies the service path through the
 * protected constructor. The five bill operations here (load, delete, audit, save, check) each
 * send one IHashObject argument under a fixed key to the inherited Invoke. Every operation has a
 * callback form that returns void and a direct form that returns the IHashObject result.
 */
using Carpa.Net;
using Carpa.Collections;

namespace CommonServer.Bills.BillsManage.Proxy
{
    /// <summary>
    /// None of these methods is virtual. A subclass that declares the same signatures hides them
    /// instead of overriding them, and the copy that runs is chosen by the static type of the
    /// reference.
    /// </summary>
    public abstract class BillManageServiceProxy : PageServiceProxy
    {
        /// <summary>
        /// 构造函数
        /// </summary>
        protected BillManageServiceProxy(string servicePath) : base(servicePath) { }

        #region : 异步调用 :

        /// <summary>
        /// 获取单据信息
        /// </summary>
        public void LoadBillData(IHashObject loadParams, WebServiceSucceedEventHandler<IHashObject> onSuccess)
        {
            // Names and values are kept in two arrays of the same order, so each parameter's name
            // and value share an index. A new parameter must be appended to both arrays at the
            // same position.
            object[] __params = { loadParams };
            Invoke<IHashObject>("LoadBillData", new HashObject(new string[] { "loadParams" }, __params), onSuccess, null);
        } 

        /// <summary>
        ///  删除单据的函数
        /// </summary>
        public void DeleteBill(IHashObject ABillParams, WebServiceSucceedEventHandler<IHashObject> onSuccess)
        {
            // Load uses the key loadParams, while delete, audit, save and check all use
            // ABillParams.
            object[] __params = { ABillParams };
            Invoke<IHashObject>("DeleteBill", new HashObject(new string[] { "ABillParams" }, __params), onSuccess, null);
        } 

        /// <summary>
        /// 审核单据
        /// </summary>
        public void AuditingBill(IHashObject ABillParams, WebServiceSucceedEventHandler<IHashObject> onSuccess)
        {
            object[] __params = { ABillParams };
            Invoke<IHashObject>("AuditingBill", new HashObject(new string[] { "ABillParams" }, __params), onSuccess, null);
        } 

        /// <summary>
        /// 保存单据
        /// </summary>
        public void SaveBill(IHashObject ABillParams, WebServiceSucceedEventHandler<IHashObject> onSuccess)
        {
            object[] __params = { ABillParams };
            Invoke<IHashObject>("SaveBill", new HashObject(new string[] { "ABillParams" }, __params), onSuccess, null);
        } 

        /// <summary>
        /// 修改为审核/反审核单据
        /// </summary>
        public void CheckBill(IHashObject ABillParams, WebServiceSucceedEventHandler<IHashObject> onSuccess)
        {
            object[] __params = { ABillParams };
            Invoke<IHashObject>("CheckBill", new HashObject(new string[] { "ABillParams" }, __params), onSuccess, null);
        } 

        #endregion

        #region : 同步调用 :

        /// <summary>
        /// 获取单据信息[同步]
        /// </summary>
        public IHashObject LoadBillData(IHashObject loadParams)
        {
            object[] __params = { loadParams };
            // This is the direct form of the load call. It uses the same operation name and key,
            // but the result comes back as the return value instead of through a handler.
            return Invoke<IHashObject>("LoadBillData", new HashObject(new string[] { "loadParams" }, __params));
        } 

        /// <summary>
        ///  删除单据的函数[同步]
        /// </summary>
        public IHashObject DeleteBill(IHashObject ABillParams)
        {
            object[] __params = { ABillParams };
            return Invoke<IHashObject>("DeleteBill", new HashObject(new string[] { "ABillParams" }, __params));
        } 

        /// <summary>
        /// 审核单据[同步]
        /// </summary>
        public IHashObject AuditingBill(IHashObject ABillParams)
        {
            object[] __params = { ABillParams };
            return Invoke<IHashObject>("AuditingBill", new HashObject(new string[] { "ABillParams" }, __params));
        } 

        /// <summary>
        /// 保存单据[同步]
        /// </summary>
        public IHashObject SaveBill(IHashObject ABillParams)
        {
            object[] __params = { ABillParams };
            return Invoke<IHashObject>("SaveBill", new HashObject(new string[] { "ABillParams" }, __params));
        } 

        /// <summary>
        /// 修改为审核/反审核单据[同步]
        /// </summary>
        public IHashObject CheckBill(IHashObject ABillParams)
        {
            object[] __params = { ABillParams };
            // Check is a separate operation name from AuditingBill, though both send the same
            // ABillParams key.
            return Invoke<IHashObject>("CheckBill", new HashObject(new string[] { "ABillParams" }, __params));
        } 

        #endregion

    }
}
