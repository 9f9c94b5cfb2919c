/*
 * Proxy for the bill-management service at the BillWlhxManageService .ajax path, offering load,
 * delete, audit, save and check for a single bill. Each operation exists as a callback overload
 * and a returning overload that build the same parameter object. The only thing the calls share is
 * the service path, set once in the constructor and held by the base class.
 */
using Carpa.Collections;
using Carpa.Net;

using CommonServer.Bills.BillsManage.Proxy;

namespace CommonServer.Bills.BillsManage.CAManage.Proxy
{
    public class BillWlhxManageServiceProxy : BillManageServiceProxy
    {
        /// <summary>
        /// Construction only forwards the path, and the class adds no fields, so each call depends
        /// only on its argument and that path.
        /// </summary>
        public BillWlhxManageServiceProxy()
            : base("CommonServer/CommonServer.Bills.BillsManage.CAManage.BillWlhxManageService.ajax")
        { 
            
        }

        public void LoadBillData(IHashObject loadParams, WebServiceSucceedEventHandler<IHashObject> onSuccess)
        {
            //入数指标: loadParams===>{BAid:xx,BVchcode:xx}
            //出数指标: billData===>{BAid:xx,BVchcode:xx,master}

            var ps = new HashObject(new string[] { "loadParams" }, new object[] { loadParams });
            // Invoke receives the operation name, the one-entry parameter object and the callback;
            // this overload returns nothing.
            Invoke("LoadBillData", ps, onSuccess);
        }

        public IHashObject LoadBillData(IHashObject loadParams)
        {
            var ps = new HashObject(new string[] { "loadParams" }, new object[] { loadParams });
            return Invoke<IHashObject>("LoadBillData", ps);
        }

        public void DeleteBill(IHashObject ABillParams, WebServiceSucceedEventHandler<IHashObject> onSuccess)
        {
            //入数指标: ABillParams===>{BBid,BAid,BVchcode,BBillno}
            //出数指标: delBill===>{BAid,BVchcode}

            var ps = new HashObject(new string[] { "ABillParams" }, new object[] { ABillParams });
            Invoke("DeleteBill", ps, onSuccess);
        }

        public IHashObject DeleteBill(IHashObject ABillParams)
        {
            var ps = new HashObject(new string[] { "ABillParams" }, new object[] { ABillParams });
            // The returning overload yields Invoke's IHashObject directly, with no checking or
            // unwrapping of the reply here.
            return Invoke<IHashObject>("DeleteBill", ps);
        }

        public void AuditingBill(IHashObject ABillParams, WebServiceSucceedEventHandler<IHashObject> onSuccess)
        {
            //入数指标: ABillParams===>{BBid,BVchcode,BAid,BBillno}
            //出数指标: Message

            var ps = new HashObject(new string[] { "ABillParams" }, new object[] { ABillParams });
            Invoke("AuditingBill", ps, onSuccess);
        }

        public IHashObject AuditingBill(IHashObject ABillParams)
        {
            var ps = new HashObject(new string[] { "ABillParams" }, new object[] { ABillParams });
            return Invoke<IHashObject>("AuditingBill", ps);
        }

        public void SaveBill(IHashObject ABillParams, WebServiceSucceedEventHandler<IHashObject> onSuccess)
        {
            //入数指标: ABillParams===>{BAid,BVCHCODE,BBid,billData}
            //出数指标: BBid

            var ps = new HashObject(new string[] { "ABillParams" }, new object[] { ABillParams });
            Invoke("SaveBill", ps, onSuccess);
        }

        public IHashObject SaveBill(IHashObject ABillParams)
        {
            var ps = new HashObject(new string[] { "ABillParams" }, new object[] { ABillParams });
            // Save, delete, audit and check all wrap the whole ABillParams object under one key
            // rather than sending its fields separately.
            return Invoke<IHashObject>("SaveBill", ps);
        }

        public void CheckBill(IHashObject ABillParams, WebServiceSucceedEventHandler<IHashObject> onSuccess)
        {
            //入数指标: ABillParams===>{BBid,BVchcode,BAid,BBillno}
            //出数指标: Message

            var ps = new HashObject(new string[] { "ABillParams" }, new object[] { ABillParams });
            Invoke("CheckBill", ps, onSuccess);
        }

        public IHashObject CheckBill(IHashObject ABillParams)
        {
            var ps = new HashObject(new string[] { "ABillParams" }, new object[] { ABillParams });
            // A null ABillParams is not checked here; it is placed into the parameter object as it
            // is.
            return Invoke<IHashObject>("CheckBill", ps);
        }

    }
}
