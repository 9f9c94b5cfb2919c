/*
 * Proxy for the bill-management service under the BuyManage path, built on BillManageServiceProxy.
 * It offers five bill operations, each in a callback overload that returns nothing and a
 * direct-return overload yielding an IHashObject. Every call wraps the caller's IHashObject as one
 * nested value and passes it with the operation name to the inherited Invoke. No state is kept
 * between calls.
 */
using Carpa.Net;
using Carpa.Collections;

namespace CommonServer.Bills.BillsManage.BuyManage.Proxy
{
    public class BillBuyOrderManageServiceProxy : CommonServer.Bills.BillsManage.Proxy.BillManageServiceProxy
    {
        /// <summary>
        /// This path fixes which service all five operations reach, and it is the only line that
        /// sets this class apart from its sale-side siblings.
        /// </summary>
        public BillBuyOrderManageServiceProxy()
            : base("CommonServer/CommonServer.Bills.BillsManage.BuyManage.BillBuyOrderManageService.ajax")
        {
        }

        /// <summary>
        /// The load operation puts its argument under "loadParams", while every other operation
        /// here uses "ABillParams". The key is part of what is sent, so a copied method must keep
        /// the key it had.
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
        /// The caller's object is nested as a single value rather than spread into the outer
        /// HashObject, so its own keys stay inside it.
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
        /// No check runs here before saving. CheckBill is a separate call, and nothing in this
        /// class makes SaveBill wait for it.
        /// </summary>
        public void SaveBill(IHashObject ABillParams, WebServiceSucceedEventHandler<IHashObject> onSuccess)
        {
            base.Invoke<IHashObject>("SaveBill", new HashObject(new string[] { "ABillParams" }, new object[] { ABillParams }), onSuccess, null);
        }

        public IHashObject SaveBill(IHashObject ABillParams)
        {
            return base.Invoke<IHashObject>("SaveBill", new HashObject(new string[] { "ABillParams" }, new object[] { ABillParams }));
        }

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
