/*
 * Proxy for another bill-management service, reached through the .ajax path given to the
 * BillManageServiceProxy base, with the same five bill operations: load, delete, audit, save and
 * check. Every method wraps its single argument in a one-entry HashObject keyed "loadParams" or
 * "ABillParams" and calls the inherited Invoke with an operation name. Paired overloads differ
 * only in delivery: the void form forwards onSuccess, and the other returns the IHashObject that
 * Invoke yields.
 */
using CommonServer.Bills.BillsManage.Proxy;
using Carpa.Net;
using Carpa.Collections;

namespace CommonServer.Bills.BillsManage.CAManage.Proxy
{
    public class BillOtherGatheringManageServiceProxy : BillManageServiceProxy
    {
        /// <summary>
        /// Only the service path differs from the other two bill proxies; the method bodies use the
        /// same operation names and keys.
        /// </summary>
        public BillOtherGatheringManageServiceProxy()
            : base("CommonServer/CommonServer.Bills.BillsManage.CAManage.BillOtherGatheringManageService.ajax")
        {

        }

        public void LoadBillData(IHashObject loadParams, WebServiceSucceedEventHandler<IHashObject> onSuccess)
        {
            //入数指标: loadParams===>{BAid:xx,BVchcode:xx}
            //出数指标: billData===>{BAid:xx,BVchcode:xx,master}

            var ps = new HashObject(new string[] { "loadParams" }, new object[] { loadParams });
            Invoke("LoadBillData", ps, onSuccess);
        }

        public IHashObject LoadBillData(IHashObject loadParams)
        {
            // Load uses the key "loadParams", while every other operation here uses "ABillParams";
            // the key is the literal, not the parameter name.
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
            return Invoke<IHashObject>("DeleteBill", ps);
        }

        public void AuditingBill(IHashObject ABillParams, WebServiceSucceedEventHandler<IHashObject> onSuccess)
        {
            //入数指标: ABillParams===>{BBid,BVchcode,BAid,BBillno}
            //出数指标: Message

            var ps = new HashObject(new string[] { "ABillParams" }, new object[] { ABillParams });
            // The callback overloads return nothing, so a caller that needs the result in the same
            // flow must use the returning overload.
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
            // A new HashObject is built on each call, so nothing from an earlier request carries
            // over to this one.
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
            return Invoke<IHashObject>("CheckBill", ps);
        }
    }
}
