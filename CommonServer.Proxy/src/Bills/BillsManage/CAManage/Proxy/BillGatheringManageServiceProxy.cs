/*
 * Proxy for the gathering bill management service, built on BillManageServiceProxy. Load, delete,
 * audit, save and check each come in a callback overload and a returning overload that send the
 * same request. Every operation takes one IHashObject and nests it whole as the value of a single
 * key in a new outer HashObject, so the service sees the caller's parameters one level down rather
 * than merged into the top-level arguments.
 */
using Carpa.Net;
using Carpa.Collections;
using CommonServer.Bills.BillsManage.Proxy;

namespace CommonServer.Bills.BillsManage.CAManage.Proxy
{
    public class BillGatheringManageServiceProxy : BillManageServiceProxy
    {
        public BillGatheringManageServiceProxy()
            : base("CommonServer/CommonServer.Bills.BillsManage.CAManage.BillGatheringManageService.ajax")
        {
        }
        public void LoadBillData(IHashObject loadParams, WebServiceSucceedEventHandler<IHashObject> onSuccess)
        {
            // The outer HashObject holds exactly one entry, with loadParams as its value under the
            // key "loadParams".
            this.Invoke<IHashObject>("LoadBillData", new HashObject(new string[] { "loadParams" }, new object[] { loadParams }), onSuccess, null);
        }

        public IHashObject LoadBillData(IHashObject loadParams)
        {
            return this.Invoke<IHashObject>("LoadBillData", new HashObject(new string[] { "loadParams" }, new object[] { loadParams }));
        }

        public void DeleteBill(IHashObject ABillParams, WebServiceSucceedEventHandler<IHashObject> onSuccess)
        {
            // The key changes here to "ABillParams" and stays so for delete, audit, save and
            // check; it is written out in each call, so renaming it means editing both overloads
            // of all four operations.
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
            // Returns the IHashObject produced by Invoke; nothing in this method inspects or
            // alters it.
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
            return this.Invoke<IHashObject>("CheckBill", new HashObject(new string[] { "ABillParams" }, new object[] { ABillParams }));
        }
    }
}
