/*
 * Binds the inherited bill-manage proxy to a fixed service path and offers AuditingBill,
 * CheckBill, DeleteBill, LoadBillData and SaveBill. Each has one overload taking an onSuccess
 * handler and one returning base.Invoke's IHashObject. Requests hold a single entry: "ABillParams"
 * for four of the operations and "loadParams" for LoadBillData. The handler overloads also pass
 * null as Invoke's last argument. The operation names and keys are literals duplicated across each
 * pair, so they must be edited together.
 */
namespace CommonServer.Bills.BillsManage.StockManage.Proxy
{
    using Carpa.Collections;
    using Carpa.Net;
    using CommonServer.Bills.BillsManage.Proxy;
    using System.Runtime.CompilerServices;

    public class BillSplitExpenseAllotManageServiceProxy : BillManageServiceProxy
    {
        public BillSplitExpenseAllotManageServiceProxy() : base("CommonServer/CommonServer.Bills.BillsManage.StockManage.BillSplitExpenseAllotManageService.ajax")
        {
        }

        /// <summary>
        /// Builds a one-key request, with the key and value arrays kept in matching order.
        /// </summary>
        public void AuditingBill(IHashObject ABillParams, WebServiceSucceedEventHandler<IHashObject> onSuccess)
        {
            base.Invoke<IHashObject>("AuditingBill", new HashObject(new string[] { "ABillParams" }, new object[] { ABillParams }), onSuccess, null);
        }

        public IHashObject AuditingBill(IHashObject ABillParams)
        {
            return base.Invoke<IHashObject>("AuditingBill", new HashObject(new string[] { "ABillParams" }, new object[] { ABillParams }));
        }

        /// <summary>
        /// CheckBill uses the same key and request shape as AuditingBill and differs only in the
        /// operation name string.
        /// </summary>
        public void CheckBill(IHashObject ABillParams, WebServiceSucceedEventHandler<IHashObject> onSuccess)
        {
            base.Invoke<IHashObject>("CheckBill", new HashObject(new string[] { "ABillParams" }, new object[] { ABillParams }), onSuccess, null);
        }

        public IHashObject CheckBill(IHashObject ABillParams)
        {
            return base.Invoke<IHashObject>("CheckBill", new HashObject(new string[] { "ABillParams" }, new object[] { ABillParams }));
        }

        public void DeleteBill(IHashObject ABillParams, WebServiceSucceedEventHandler<IHashObject> onSuccess)
        {
            base.Invoke<IHashObject>("DeleteBill", new HashObject(new string[] { "ABillParams" }, new object[] { ABillParams }), onSuccess, null);
        }

        public IHashObject DeleteBill(IHashObject ABillParams)
        {
            return base.Invoke<IHashObject>("DeleteBill", new HashObject(new string[] { "ABillParams" }, new object[] { ABillParams }));
        }

        /// <summary>
        /// LoadBillData keys its argument "loadParams", unlike the other four operations.
        /// </summary>
        public void LoadBillData(IHashObject loadParams, WebServiceSucceedEventHandler<IHashObject> onSuccess)
        {
            base.Invoke<IHashObject>("LoadBillData", new HashObject(new string[] { "loadParams" }, new object[] { loadParams }), onSuccess, null);
        }

        public IHashObject LoadBillData(IHashObject loadParams)
        {
            return base.Invoke<IHashObject>("LoadBillData", new HashObject(new string[] { "loadParams" }, new object[] { loadParams }));
        }

        public void SaveBill(IHashObject ABillParams, WebServiceSucceedEventHandler<IHashObject> onSuccess)
        {
            base.Invoke<IHashObject>("SaveBill", new HashObject(new string[] { "ABillParams" }, new object[] { ABillParams }), onSuccess, null);
        }

        /// <summary>
        /// Returns the IHashObject from base.Invoke directly, using the same request as the handler
        /// overload above.
        /// </summary>
        public IHashObject SaveBill(IHashObject ABillParams)
        {
            return base.Invoke<IHashObject>("SaveBill", new HashObject(new string[] { "ABillParams" }, new object[] { ABillParams }));
        }
    }
}
