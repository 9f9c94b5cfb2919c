/*
 * Client proxy for the BillChangePriceManageService endpoint, with the same five bill operations
 * as its sibling proxies: loading, deleting, auditing, saving and checking. Each wraps the
 * caller's hash under a single named key, invokes the matching server method and hands back an
 * IHashObject, either through onSuccess or as the return value of the blocking overload.
 */
namespace CommonServer.Bills.BillsManage.StockManage.Proxy {

    /// <summary>
    /// Built on BillManageServiceProxy, which receives the endpoint path from the constructor
    /// below.
    /// </summary>
    public class BillChangePriceManageServiceProxy : CommonServer.Bills.BillsManage.Proxy.BillManageServiceProxy {

        /// <summary>
        /// Every request from this proxy goes to this fixed path; no other constructor exists to
        /// choose another.
        /// </summary>
        public BillChangePriceManageServiceProxy()
            : base("CommonServer/CommonServer.Bills.BillsManage.StockManage.BillChangePriceManageService.ajax") { }


        /// <summary>
        /// Nesting loadParams under the key "loadParams" means the server sees one argument, not
        /// the individual fields of the caller's hash.
        /// </summary>
        public void LoadBillData(Carpa.Collections.IHashObject loadParams, Carpa.Net.WebServiceSucceedEventHandler<Carpa.Collections.IHashObject> onSuccess) { base.Invoke<Carpa.Collections.IHashObject>("LoadBillData", new Carpa.Collections.HashObject(new string[] { "loadParams" }, loadParams), onSuccess, null); }

        public Carpa.Collections.IHashObject LoadBillData(Carpa.Collections.IHashObject loadParams) { return base.Invoke<Carpa.Collections.IHashObject>("LoadBillData", new Carpa.Collections.HashObject(new string[] { "loadParams" }, loadParams)); }

        /// <summary>
        /// The key string "ABillParams" must match the name the server method reads, including its
        /// casing.
        /// </summary>
        public void DeleteBill(Carpa.Collections.IHashObject ABillParams, Carpa.Net.WebServiceSucceedEventHandler<Carpa.Collections.IHashObject> onSuccess) { base.Invoke<Carpa.Collections.IHashObject>("DeleteBill", new Carpa.Collections.HashObject(new string[] { "ABillParams" }, ABillParams), onSuccess, null); }

        public Carpa.Collections.IHashObject DeleteBill(Carpa.Collections.IHashObject ABillParams) { return base.Invoke<Carpa.Collections.IHashObject>("DeleteBill", new Carpa.Collections.HashObject(new string[] { "ABillParams" }, ABillParams)); }

        public void AuditingBill(Carpa.Collections.IHashObject ABillParams, Carpa.Net.WebServiceSucceedEventHandler<Carpa.Collections.IHashObject> onSuccess) { base.Invoke<Carpa.Collections.IHashObject>("AuditingBill", new Carpa.Collections.HashObject(new string[] { "ABillParams" }, ABillParams), onSuccess, null); }

        public Carpa.Collections.IHashObject AuditingBill(Carpa.Collections.IHashObject ABillParams) { return base.Invoke<Carpa.Collections.IHashObject>("AuditingBill", new Carpa.Collections.HashObject(new string[] { "ABillParams" }, ABillParams)); }

        /// <summary>
        /// Save request; the reply hash is passed to onSuccess.
        /// </summary>
        public void SaveBill(Carpa.Collections.IHashObject ABillParams, Carpa.Net.WebServiceSucceedEventHandler<Carpa.Collections.IHashObject> onSuccess) { base.Invoke<Carpa.Collections.IHashObject>("SaveBill", new Carpa.Collections.HashObject(new string[] { "ABillParams" }, ABillParams), onSuccess, null); }

        public Carpa.Collections.IHashObject SaveBill(Carpa.Collections.IHashObject ABillParams) { return base.Invoke<Carpa.Collections.IHashObject>("SaveBill", new Carpa.Collections.HashObject(new string[] { "ABillParams" }, ABillParams)); }

        public void CheckBill(Carpa.Collections.IHashObject ABillParams, Carpa.Net.WebServiceSucceedEventHandler<Carpa.Collections.IHashObject> onSuccess) { base.Invoke<Carpa.Collections.IHashObject>("CheckBill", new Carpa.Collections.HashObject(new string[] { "ABillParams" }, ABillParams), onSuccess, null); }

        /// <summary>
        /// Blocking check that returns the server's reply hash.
        /// </summary>
        public Carpa.Collections.IHashObject CheckBill(Carpa.Collections.IHashObject ABillParams) { return base.Invoke<Carpa.Collections.IHashObject>("CheckBill", new Carpa.Collections.HashObject(new string[] { "ABillParams" }, ABillParams)); }
    }
}
