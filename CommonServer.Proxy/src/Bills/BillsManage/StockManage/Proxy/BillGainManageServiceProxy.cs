/*
 * Client stub for the BillGainManageService path: it passes that fixed path to the abstract base
 * and redeclares every base method with the same body. Each method wraps its argument in a
 * HashObject keyed by the parameter name and passes that, with the operation name, to the
 * inherited Invoke. The void overloads deliver the IHashObject result to onSuccess, and the others
 * return it.
 */
using Carpa.Net;
using Carpa.Collections;

namespace CommonServer.Bills.BillsManage.StockManage.Proxy
{
    /// <summary>
    /// These redeclared methods hide, rather than override, the non-virtual base ones. Both copies
    /// call Invoke on the same instance with the same name and key, so a call sends the same
    /// request whichever static type is used.
    /// </summary>
    public class BillGainManageServiceProxy : CommonServer.Bills.BillsManage.Proxy.BillManageServiceProxy
    {
        /// <summary>
        /// 构造函数
        /// </summary>
        public BillGainManageServiceProxy() : base("CommonServer/CommonServer.Bills.BillsManage.StockManage.BillGainManageService.ajax") { }

        #region : 异步调用 :

        /// <summary>
        /// 获取单据信息
        /// </summary>
        public void LoadBillData(IHashObject loadParams, WebServiceSucceedEventHandler<IHashObject> onSuccess)
        {
            object[] __params = { loadParams };
            Invoke<IHashObject>("LoadBillData", new HashObject(new string[] { "loadParams" }, __params), onSuccess, null);
        } 

        /// <summary>
        ///  删除单据的函数
        /// </summary>
        public void DeleteBill(IHashObject ABillParams, WebServiceSucceedEventHandler<IHashObject> onSuccess)
        {
            // The delete, audit, save and check calls differ only in the operation name string.
            // Each sends ABillParams as its single entry.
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
            // The synchronous overloads pass no handler and return Invoke's result, so the caller
            // receives the value from the call itself instead of in onSuccess.
            return Invoke<IHashObject>("LoadBillData", new HashObject(new string[] { "loadParams" }, __params));
        } 

        /// <summary>
        ///  删除单据的函数[同步]
        /// </summary>
        public IHashObject DeleteBill(IHashObject ABillParams)
        {
            object[] __params = { ABillParams };
            // A null ABillParams is placed in the array as is; nothing in this method checks it.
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
