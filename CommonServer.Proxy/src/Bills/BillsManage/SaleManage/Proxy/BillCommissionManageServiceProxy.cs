/*
 * Proxy for the commission bill management service, built on BillManageServiceProxy, with the same
 * five operations as the gathering bill proxy: load, delete, audit, save and check. Each one
 * exists in a form that passes the IHashObject result to onSuccess and a form that returns it. The
 * caller's parameter object is not unpacked; it is nested whole as the single value of the outer
 * HashObject.
 */
using Carpa.Net;
using Carpa.Collections;
using CommonServer.Bills.BillsManage.Proxy;

namespace CommonServer.Bills.BillsManage.SaleManage.Proxy
{
    public class BillCommissionManageServiceProxy : BillManageServiceProxy
    {
        /// <summary>
        /// Only the service path separates this class from the gathering bill proxy; every method
        /// below sends the same operation names and keys.
        /// </summary>
        public BillCommissionManageServiceProxy() : base("CommonServer/CommonServer.Bills.BillsManage.SaleManage.BillCommissionManageService.ajax")
	{
	}
        public void LoadBillData(IHashObject loadParams, WebServiceSucceedEventHandler<IHashObject> onSuccess)
        {
            // loadParams becomes the one value stored under the key "loadParams".
            this.Invoke<IHashObject>("LoadBillData", new HashObject(new string[] { "loadParams" }, new object[] { loadParams }), onSuccess, null);
        }

        public IHashObject LoadBillData(IHashObject loadParams)
        {
            return this.Invoke<IHashObject>("LoadBillData", new HashObject(new string[] { "loadParams" }, new object[] { loadParams }));
        }

        public void DeleteBill(IHashObject ABillParams, WebServiceSucceedEventHandler<IHashObject> onSuccess)
        {
            // Delete, audit, save and check all send their argument under "ABillParams", so one
            // parameter object may be passed to any of them without repacking.
            this.Invoke<IHashObject>("DeleteBill", new HashObject(new string[] { "ABillParams" }, new object[] { ABillParams }), onSuccess, null);
        }

        public IHashObject DeleteBill(IHashObject ABillParams)
        {
            return this.Invoke<IHashObject>("DeleteBill", new HashObject(new string[] { "ABillParams" }, new object[] { ABillParams }));
        }

        public void AuditingBill(IHashObject ABillParams, WebServiceSucceedEventHandler<IHashObject> onSuccess)
        {
            this.Invoke<IHashObject>("AuditingBill", new HashObject(new string[] { "ABillParams" }, new object[] { ABillParams }), onSuccess, null);
        }

        public IHashObject AuditingBill(IHashObject ABillParams)
        {
            return this.Invoke<IHashObject>("AuditingBill", new HashObject(new string[] { "ABillParams" }, new object[] { ABillParams }));
        }

        public void SaveBill(IHashObject ABillParams, WebServiceSucceedEventHandler<IHashObject> onSuccess)
        {
            this.Invoke<IHashObject>("SaveBill", new HashObject(new string[] { "ABillParams" }, new object[] { ABillParams }), onSuccess, null);
        }

        public IHashObject SaveBill(IHashObject ABillParams)
        {
            return this.Invoke<IHashObject>("SaveBill", new HashObject(new string[] { "ABillParams" }, new object[] { ABillParams }));
        }

        public void CheckBill(IHashObject ABillParams, WebServiceSucceedEventHandler<IHashObject> onSuccess)
        {
            this.Invoke<IHashObject>("CheckBill", new HashObject(new string[] { "ABillParams" }, new object[] { ABillParams }), onSuccess, null);
        }

        public IHashObject CheckBill(IHashObject ABillParams)
        {
            // The returning form hands back whatever IHashObject Invoke yields, without checking
            // it.
            return this.Invoke<IHashObject>("CheckBill", new HashObject(new string[] { "ABillParams" }, new object[] { ABillParams }));
        }
    }
}
