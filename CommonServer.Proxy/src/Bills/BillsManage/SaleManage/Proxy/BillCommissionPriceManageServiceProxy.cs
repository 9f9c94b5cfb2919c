/*
 * Proxy for the commission-price bill service under the SaleManage path, derived from
 * BillManageServiceProxy. It has the same five bill operations as the other bill-management
 * proxies, each sending one nested IHashObject and getting an IHashObject back. The callback
 * overloads pass null as Invoke's last argument, and the direct overloads return Invoke's result
 * as it comes.
 */
using Carpa.Net;
using Carpa.Collections;

namespace CommonServer.Bills.BillsManage.SaleManage.Proxy
{
    public class BillCommissionPriceManageServiceProxy : CommonServer.Bills.BillsManage.Proxy.BillManageServiceProxy
    {
        /// <summary>
        /// Only this path distinguishes the class from the buy-order and sale proxies, whose
        /// methods have the same names and argument keys.
        /// </summary>
        public BillCommissionPriceManageServiceProxy()
            : base("CommonServer/CommonServer.Bills.BillsManage.SaleManage.BillCommissionPriceManageService.ajax")
        {
        }

        /// <summary>
        /// Loading uses the key "loadParams", and the remaining operations use "ABillParams".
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
        /// The caller's IHashObject is not inspected, so a null or empty one is wrapped and sent as
        /// is.
        /// </summary>
        public void DeleteBill(IHashObject ABillParams, WebServiceSucceedEventHandler<IHashObject> onSuccess)
        {
            base.Invoke<IHashObject>("DeleteBill", new HashObject(new string[] { "ABillParams" }, new object[] { ABillParams }), onSuccess, null);
        }

        public IHashObject DeleteBill(IHashObject ABillParams)
        {
            return base.Invoke<IHashObject>("DeleteBill", new HashObject(new string[] { "ABillParams" }, new object[] { ABillParams }));
        }

        /// <summary>
        /// The auditing call has the same argument shape as save and delete, so only the operation
        /// string decides which of them the service runs.
        /// </summary>
        public void AuditingBill(IHashObject ABillParams, WebServiceSucceedEventHandler<IHashObject> onSuccess)
        {
            base.Invoke<IHashObject>("AuditingBill", new HashObject(new string[] { "ABillParams" }, new object[] { ABillParams }), onSuccess, null);
        }

        public IHashObject AuditingBill(IHashObject ABillParams)
        {
            return base.Invoke<IHashObject>("AuditingBill", new HashObject(new string[] { "ABillParams" }, new object[] { ABillParams }));
        }

        public void SaveBill(IHashObject ABillParams, WebServiceSucceedEventHandler<IHashObject> onSuccess)
        {
            base.Invoke<IHashObject>("SaveBill", new HashObject(new string[] { "ABillParams" }, new object[] { ABillParams }), onSuccess, null);
        }

        public IHashObject SaveBill(IHashObject ABillParams)
        {
            return base.Invoke<IHashObject>("SaveBill", new HashObject(new string[] { "ABillParams" }, new object[] { ABillParams }));
        }

        /// <summary>
        /// The checking call returns an IHashObject like the others, and this proxy reads none of
        /// its keys.
        /// </summary>
        public void CheckBill(IHashObject ABillParams, WebServiceSucceedEventHandler<IHashObject> onSuccess)
        {
            base.Invoke<IHashObject>("CheckBill", new HashObject(new string[] { "ABillParams" }, new object[] { ABillParams }), onSuccess, null);
        }

        public IHashObject CheckBill(IHashObject ABillParams)
        {
            return base.Invoke<IHashObject>("CheckBill", new HashObject(new string[] { "ABillParams" }, new object[] { ABillParams }));
        }
    }
}
