/*
 * Proxy for the sale bill-management service, derived from BillManageServiceProxy and pointed at
 * its endpoint by the constructor. It offers five bill operations. Each one packs one caller-built
 * IHashObject under a fixed key, passes it with the operation name to the inherited Invoke, and
 * yields an IHashObject either through a callback or as a return value.
 */
using Carpa.Net;
using Carpa.Collections;

namespace CommonServer.Bills.BillsManage.SaleManage.Proxy
{
    public class BillSaleManageServiceProxy : CommonServer.Bills.BillsManage.Proxy.BillManageServiceProxy
    {
        /// <summary>
        /// The endpoint path is the only setting this class adds, and every method below uses it
        /// through the base class.
        /// </summary>
        public BillSaleManageServiceProxy()
            : base("CommonServer/CommonServer.Bills.BillsManage.SaleManage.BillSaleManageService.ajax")
        {
        }

        /// <summary>
        /// Loading sends its argument under "loadParams", while the other four operations use
        /// "ABillParams".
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
        /// The nested object is the only thing sent for this operation, so everything the service
        /// needs has to be put into ABillParams by the caller.
        /// </summary>
        public void DeleteBill(IHashObject ABillParams, WebServiceSucceedEventHandler<IHashObject> onSuccess)
        {
            base.Invoke<IHashObject>("DeleteBill", new HashObject(new string[] { "ABillParams" }, new object[] { ABillParams }), onSuccess, null);
        }

        public IHashObject DeleteBill(IHashObject ABillParams)
        {
            return base.Invoke<IHashObject>("DeleteBill", new HashObject(new string[] { "ABillParams" }, new object[] { ABillParams }));
        }

        public void AuditingBill(IHashObject ABillParams, WebServiceSucceedEventHandler<IHashObject> onSuccess)
        {
            base.Invoke<IHashObject>("AuditingBill", new HashObject(new string[] { "ABillParams" }, new object[] { ABillParams }), onSuccess, null);
        }

        public IHashObject AuditingBill(IHashObject ABillParams)
        {
            return base.Invoke<IHashObject>("AuditingBill", new HashObject(new string[] { "ABillParams" }, new object[] { ABillParams }));
        }

        /// <summary>
        /// Saving does not run CheckBill first; callers that need a check must make that call
        /// themselves.
        /// </summary>
        public void SaveBill(IHashObject ABillParams, WebServiceSucceedEventHandler<IHashObject> onSuccess)
        {
            base.Invoke<IHashObject>("SaveBill", new HashObject(new string[] { "ABillParams" }, new object[] { ABillParams }), onSuccess, null);
        }

        public IHashObject SaveBill(IHashObject ABillParams)
        {
            return base.Invoke<IHashObject>("SaveBill", new HashObject(new string[] { "ABillParams" }, new object[] { ABillParams }));
        }

        /// <summary>
        /// The callback form passes null as Invoke's last argument, the same as every other
        /// asynchronous overload in these proxies.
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
