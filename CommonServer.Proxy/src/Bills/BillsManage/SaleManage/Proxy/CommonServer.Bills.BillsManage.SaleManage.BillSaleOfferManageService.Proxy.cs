/*
 * Binds the inherited bill-manage proxy to a fixed service path and exposes AuditingBill,
 * CheckBill, DeleteBill, LoadBillData and SaveBill. Each comes as a handler overload and a
 * returning overload. Every request is a HashObject with one entry. LoadBillData keys its entry
 * "loadParams" and the rest use "ABillParams". Both overloads of an operation build the same
 * request, so a change to an operation name or key has to be repeated in the pair.
 */
namespace CommonServer.Bills.BillsManage.SaleManage.Proxy
{
    using Carpa.Collections;
    using Carpa.Net;
    using CommonServer.Bills.BillsManage.Proxy;
    using System.Runtime.CompilerServices;

    public class BillSaleOfferManageServiceProxy : BillManageServiceProxy
    {
        public BillSaleOfferManageServiceProxy() : base("CommonServer/CommonServer.Bills.BillsManage.SaleManage.BillSaleOfferManageService.ajax")
        {
        }

        /// <summary>
        /// The handler overload gives base.Invoke a null fourth argument besides onSuccess and
        /// returns nothing to the caller.
        /// </summary>
        public void AuditingBill(IHashObject ABillParams, WebServiceSucceedEventHandler<IHashObject> onSuccess)
        {
            base.Invoke<IHashObject>("AuditingBill", new HashObject(new string[] { "ABillParams" }, new object[] { ABillParams }), onSuccess, null);
        }

        /// <summary>
        /// The returning overload passes only the operation name and request, and yields whatever
        /// IHashObject base.Invoke returns.
        /// </summary>
        public IHashObject AuditingBill(IHashObject ABillParams)
        {
            return base.Invoke<IHashObject>("AuditingBill", new HashObject(new string[] { "ABillParams" }, new object[] { ABillParams }));
        }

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
        /// "loadParams" is the only key here that differs from the "ABillParams" used by the other
        /// operations.
        /// </summary>
        public void LoadBillData(IHashObject loadParams, WebServiceSucceedEventHandler<IHashObject> onSuccess)
        {
            base.Invoke<IHashObject>("LoadBillData", new HashObject(new string[] { "loadParams" }, new object[] { loadParams }), onSuccess, null);
        }

        public IHashObject LoadBillData(IHashObject loadParams)
        {
            return base.Invoke<IHashObject>("LoadBillData", new HashObject(new string[] { "loadParams" }, new object[] { loadParams }));
        }

        /// <summary>
        /// SaveBill's request differs from CheckBill's only in the operation name string.
        /// </summary>
        public void SaveBill(IHashObject ABillParams, WebServiceSucceedEventHandler<IHashObject> onSuccess)
        {
            base.Invoke<IHashObject>("SaveBill", new HashObject(new string[] { "ABillParams" }, new object[] { ABillParams }), onSuccess, null);
        }

        public IHashObject SaveBill(IHashObject ABillParams)
        {
            return base.Invoke<IHashObject>("SaveBill", new HashObject(new string[] { "ABillParams" }, new object[] { ABillParams }));
        }
    }
}
