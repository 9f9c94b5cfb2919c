/*
 * Client proxy for the BillCommissionBackManageService endpoint: the parameterless constructor
 * fixes the path, and five operations (load, delete, audit, save, check) each forward one
 * parameter hash to the server method of the same name and yield the server's hash reply. Each
 * operation has a callback overload and a blocking overload that send identical payloads.
 */
namespace CommonServer.Bills.BillsManage.SaleManage.Proxy {

    /// <summary>
    /// Inherits BillManageServiceProxy, whose path-taking constructor receives the endpoint below.
    /// </summary>
    public class BillCommissionBackManageServiceProxy : CommonServer.Bills.BillsManage.Proxy.BillManageServiceProxy {

        /// <summary>
        /// The path names this service's class and ends in .ajax; changing it redirects every call
        /// made through this proxy.
        /// </summary>
        public BillCommissionBackManageServiceProxy()
            : base("CommonServer/CommonServer.Bills.BillsManage.SaleManage.BillCommissionBackManageService.ajax") { }


        /// <summary>
        /// The loadParams hash is nested as one value under the key "loadParams"; the reply hash
        /// reaches onSuccess instead of being returned.
        /// </summary>
        public void LoadBillData(Carpa.Collections.IHashObject loadParams, Carpa.Net.WebServiceSucceedEventHandler<Carpa.Collections.IHashObject> onSuccess) { base.Invoke<Carpa.Collections.IHashObject>("LoadBillData", new Carpa.Collections.HashObject(new string[] { "loadParams" }, loadParams), onSuccess, null); }

        /// <summary>
        /// Same request, but waits and returns the reply hash.
        /// </summary>
        public Carpa.Collections.IHashObject LoadBillData(Carpa.Collections.IHashObject loadParams) { return base.Invoke<Carpa.Collections.IHashObject>("LoadBillData", new Carpa.Collections.HashObject(new string[] { "loadParams" }, loadParams)); }

        /// <summary>
        /// The whole ABillParams hash travels under one key, so its inner field names are what the
        /// server reads.
        /// </summary>
        public void DeleteBill(Carpa.Collections.IHashObject ABillParams, Carpa.Net.WebServiceSucceedEventHandler<Carpa.Collections.IHashObject> onSuccess) { base.Invoke<Carpa.Collections.IHashObject>("DeleteBill", new Carpa.Collections.HashObject(new string[] { "ABillParams" }, ABillParams), onSuccess, null); }

        public Carpa.Collections.IHashObject DeleteBill(Carpa.Collections.IHashObject ABillParams) { return base.Invoke<Carpa.Collections.IHashObject>("DeleteBill", new Carpa.Collections.HashObject(new string[] { "ABillParams" }, ABillParams)); }

        public void AuditingBill(Carpa.Collections.IHashObject ABillParams, Carpa.Net.WebServiceSucceedEventHandler<Carpa.Collections.IHashObject> onSuccess) { base.Invoke<Carpa.Collections.IHashObject>("AuditingBill", new Carpa.Collections.HashObject(new string[] { "ABillParams" }, ABillParams), onSuccess, null); }

        public Carpa.Collections.IHashObject AuditingBill(Carpa.Collections.IHashObject ABillParams) { return base.Invoke<Carpa.Collections.IHashObject>("AuditingBill", new Carpa.Collections.HashObject(new string[] { "ABillParams" }, ABillParams)); }

        public void SaveBill(Carpa.Collections.IHashObject ABillParams, Carpa.Net.WebServiceSucceedEventHandler<Carpa.Collections.IHashObject> onSuccess) { base.Invoke<Carpa.Collections.IHashObject>("SaveBill", new Carpa.Collections.HashObject(new string[] { "ABillParams" }, ABillParams), onSuccess, null); }

        public Carpa.Collections.IHashObject SaveBill(Carpa.Collections.IHashObject ABillParams) { return base.Invoke<Carpa.Collections.IHashObject>("SaveBill", new Carpa.Collections.HashObject(new string[] { "ABillParams" }, ABillParams)); }

        /// <summary>
        /// Check request; the callback receives the server's reply hash.
        /// </summary>
        public void CheckBill(Carpa.Collections.IHashObject ABillParams, Carpa.Net.WebServiceSucceedEventHandler<Carpa.Collections.IHashObject> onSuccess) { base.Invoke<Carpa.Collections.IHashObject>("CheckBill", new Carpa.Collections.HashObject(new string[] { "ABillParams" }, ABillParams), onSuccess, null); }

        public Carpa.Collections.IHashObject CheckBill(Carpa.Collections.IHashObject ABillParams) { return base.Invoke<Carpa.Collections.IHashObject>("CheckBill", new Carpa.Collections.HashObject(new string[] { "ABillParams" }, ABillParams)); }
    }
}
