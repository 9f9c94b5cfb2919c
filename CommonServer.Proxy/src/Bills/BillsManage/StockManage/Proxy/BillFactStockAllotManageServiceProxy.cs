/*
 * Calls the remote stock-allot management service, which the constructor binds to one endpoint.
 * The class offers load, delete, audit, save and CheckBill, each in two overloads sharing the same
 * remote method name and argument key. The callback overload delivers the IHashObject result to
 * onSuccess and returns void, and the other overload returns it directly. No fields are declared
 * here, so nothing carries over from one call to the next.
 */
using Carpa.Collections;
using Carpa.Net;
using CommonServer.Bills.BillsManage.Proxy;
namespace CommonServer.Bills.BillsManage.StockManage.Proxy
{
    public class BillFactStockAllotManageServiceProxy : BillManageServiceProxy
    {
        /// <summary>
        /// The path string passed to the base constructor decides which server service every call
        /// in this class reaches.
        /// </summary>
        public BillFactStockAllotManageServiceProxy()
            : base("CommonServer/CommonServer.Bills.BillsManage.StockManage.BillFactStockAllotManageService.ajax")
        {
        }
        /// <summary>
        /// 加载属性（装配时和Load事件时触发）
        /// </summary>
        public void LoadBillData(IHashObject loadParams, WebServiceSucceedEventHandler<IHashObject> onSuccess)
        {
            // Only one argument, loadParams, is sent; whatever the server needs for loading must
            // already be inside that IHashObject.
            this.Invoke<IHashObject>("LoadBillData", new HashObject(new string[]{"loadParams"}, new object[]{loadParams}), onSuccess);
        }
        /// <summary>
        /// 加载属性（装配时和Load事件时触发）
        /// </summary>
        public IHashObject LoadBillData(IHashObject loadParams)
        {
            return this.Invoke<IHashObject>("LoadBillData", new HashObject(new string[]{"loadParams"}, new object[]{loadParams}));
        }
        /// <summary>
        /// 删除
        /// </summary>
        public void DeleteBill(IHashObject ABillParams, WebServiceSucceedEventHandler<IHashObject> onSuccess)
        {
            // The key "ABillParams" is shared by the delete, audit, save and CheckBill calls; the
            // method-name string alone tells the server which operation to run.
            this.Invoke<IHashObject>("DeleteBill", new HashObject(new string[]{"ABillParams"}, new object[]{ABillParams}), onSuccess);
        }
        /// <summary>
        /// 删除
        /// </summary>
        public IHashObject DeleteBill(IHashObject ABillParams)
        {
            return this.Invoke<IHashObject>("DeleteBill", new HashObject(new string[]{"ABillParams"}, new object[]{ABillParams}));
        }
        /// <summary>
        /// 审核
        /// </summary>
        public void AuditingBill(IHashObject ABillParams, WebServiceSucceedEventHandler<IHashObject> onSuccess)
        {
            this.Invoke<IHashObject>("AuditingBill", new HashObject(new string[]{"ABillParams"}, new object[]{ABillParams}), onSuccess);
        }
        /// <summary>
        /// 审核
        /// </summary>
        public IHashObject AuditingBill(IHashObject ABillParams)
        {
            return this.Invoke<IHashObject>("AuditingBill", new HashObject(new string[]{"ABillParams"}, new object[]{ABillParams}));
        }
        /// <summary>
        /// 保存
        /// </summary>
        public void SaveBill(IHashObject ABillParams, WebServiceSucceedEventHandler<IHashObject> onSuccess)
        {
            this.Invoke<IHashObject>("SaveBill", new HashObject(new string[]{"ABillParams"}, new object[]{ABillParams}), onSuccess);
        }
        /// <summary>
        /// 保存
        /// </summary>
        public IHashObject SaveBill(IHashObject ABillParams)
        {
            // Returns the server's IHashObject unchanged; the proxy neither inspects nor validates
            // it.
            return this.Invoke<IHashObject>("SaveBill", new HashObject(new string[]{"ABillParams"}, new object[]{ABillParams}));
        }
        /// <summary>
        /// 生成凭证
        /// </summary>
        public void CheckBill(IHashObject ABillParams, WebServiceSucceedEventHandler<IHashObject> onSuccess)
        {
            // The method-name string sent is "CheckBill", so that is the name the server must
            // expose for this operation.
            this.Invoke<IHashObject>("CheckBill", new HashObject(new string[]{"ABillParams"}, new object[]{ABillParams}), onSuccess);
        }
        /// <summary>
        /// 生成凭证
        /// </summary>
        public IHashObject CheckBill(IHashObject ABillParams)
        {
            return this.Invoke<IHashObject>("CheckBill", new HashObject(new string[]{"ABillParams"}, new object[]{ABillParams}));
        }
    }
}
