/*
 * Client-side proxy for a bill-management service at a fixed .ajax path, offering five operations
 * on one bill: load, delete, audit, save and check. Each operation has two overloads that build
 * the same single-entry HashObject and pass it to the inherited Invoke. One overload hands
 * onSuccess to Invoke; the other returns Invoke's IHashObject result directly. The class keeps no
 * state beyond what the base constructor receives.
 */
using Carpa.Collections;
using Carpa.Net;

using CommonServer.Bills.BillsManage.Proxy;

namespace CommonServer.Bills.BillsManage.BuyManage.Proxy
{
    public class BillInstockManageServiceProxy : BillManageServiceProxy
    {
        /// <summary>
        /// Construction only passes the service path to the base constructor and configures nothing
        /// else.
        /// </summary>
        public BillInstockManageServiceProxy()
            : base("CommonServer/CommonServer.Bills.BillsManage.BuyManage.BillInstockManageService.ajax")
        { 
            
        }

        public void LoadBillData(IHashObject loadParams, WebServiceSucceedEventHandler<IHashObject> onSuccess)
        {
            //入数指标: loadParams===>{BAid:xx,BVchcode:xx}
            //出数指标: billData===>{BAid:xx,BVchcode:xx,master,detail}

            var ps = new HashObject(new string[] { "loadParams" }, new object[] { loadParams });
            // The first argument names the operation and is the same literal in both overloads, so
            // renaming it in one overload and not the other splits them apart.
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
            // The dictionary key is the literal "ABillParams", not taken from the C# parameter, so
            // renaming the parameter leaves the request unchanged.
            var ps = new HashObject(new string[] { "ABillParams" }, new object[] { ABillParams });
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
            // CheckBill and AuditingBill send identical parameter objects and differ only in the
            // operation name given to Invoke.
            return Invoke<IHashObject>("CheckBill", ps);
        }

    }
}
