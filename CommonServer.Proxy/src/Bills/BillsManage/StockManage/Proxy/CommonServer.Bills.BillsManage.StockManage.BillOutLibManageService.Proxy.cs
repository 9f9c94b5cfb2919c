/*
 * Binds the inherited bill-manage proxy to a fixed service path and provides five operations, each
 * in two overloads. The handler overload passes onSuccess and a null last argument to base.Invoke.
 * The returning overload yields base.Invoke's IHashObject. AuditingBill, CheckBill, DeleteBill and
 * SaveBill each send one "ABillParams" entry, and LoadBillData sends one "loadParams" entry. The
 * strings, not the C# names, select the operation and key, so they must stay aligned across each
 * pair.
 */
namespace CommonServer.Bills.BillsManage.StockManage.Proxy
{
    using Carpa.Collections;
    using Carpa.Net;
    using CommonServer.Bills.BillsManage.Proxy;
    using System.Runtime.CompilerServices;

    public class BillOutLibManageServiceProxy : BillManageServiceProxy
    {
        public BillOutLibManageServiceProxy() : base("CommonServer/CommonServer.Bills.BillsManage.StockManage.BillOutLibManageService.ajax")
        {
        }

        /// <summary>
        /// The operation string "AuditingBill" and key "ABillParams" are repeated in the overload
        /// below; change both or neither.
        /// </summary>
        public void AuditingBill(IHashObject ABillParams, WebServiceSucceedEventHandler<IHashObject> onSuccess)
        {
            base.Invoke<IHashObject>("AuditingBill", new HashObject(new string[] { "ABillParams" }, new object[] { ABillParams }), onSuccess, null);
        }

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

        /// <summary>
        /// DeleteBill builds a single-entry request like CheckBill and differs only in the
        /// operation string.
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
        /// LoadBillData is the one operation keyed "loadParams" rather than "ABillParams".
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
        /// Returns base.Invoke's IHashObject directly with the same request as the handler overload
        /// above.
        /// </summary>
        public IHashObject SaveBill(IHashObject ABillParams)
        {
            return base.Invoke<IHashObject>("SaveBill", new HashObject(new string[] { "ABillParams" }, new object[] { ABillParams }));
        }
    }
}
