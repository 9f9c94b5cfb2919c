/*
 * Client-side stub for the BillMoneyChangeManageService path: each method packs its argument into
 * a HashObject keyed by the parameter name and passes it, with an operation name, to the inherited
 * Invoke. The calls come in pairs. One form returns void and hands the IHashObject result to an
 * onSuccess handler. The other returns the result directly. The class redeclares every method of
 * its base class with an identical signature, so the base versions are hidden rather than
 * overridden.
 */
using Carpa.Net;
using Carpa.Collections;

namespace CommonServer.Bills.BillsManage.CAManage.Proxy
{
    /// <summary>
    /// The base methods are not virtual, so a call made through a BillManageServiceProxy reference
    /// runs the base copy. Both copies pass the same operation name and key to Invoke on the same
    /// instance, whose path was fixed by this class's constructor.
    /// </summary>
    public class BillMoneyChangeManageServiceProxy : CommonServer.Bills.BillsManage.Proxy.BillManageServiceProxy
    {
        /// <summary>
        /// 构造函数
        /// </summary>
        public BillMoneyChangeManageServiceProxy() : base("CommonServer/CommonServer.Bills.BillsManage.CAManage.BillMoneyChangeManageService.ajax") { }

        #region : 异步调用 :

        /// <summary>
        /// 获取单据信息
        /// </summary>
        public void LoadBillData(IHashObject loadParams, WebServiceSucceedEventHandler<IHashObject> onSuccess)
        {
            // The value array and the name array are built in the same order, so each name shares
            // an index with its value. A null loadParams still gives a one-element array holding
            // null, and nothing here checks it.
            object[] __params = { loadParams };
            // This overload returns void, so the result reaches the caller only through onSuccess.
            Invoke<IHashObject>("LoadBillData", new HashObject(new string[] { "loadParams" }, __params), onSuccess, null);
        } 

        /// <summary>
        ///  删除单据的函数
        /// </summary>
        public void DeleteBill(IHashObject ABillParams, WebServiceSucceedEventHandler<IHashObject> onSuccess)
        {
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
            // CheckBill and AuditingBill send the same ABillParams key under different operation
            // names, so only the name string tells the two calls apart.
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
            // Unlike the callback overload, no handler is passed and the caller gets Invoke's
            // IHashObject result back as the return value.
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
            return Invoke<IHashObject>("CheckBill", new HashObject(new string[] { "ABillParams" }, __params));
        } 

        #endregion

    }
}
