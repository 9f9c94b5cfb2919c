/*
 * Binds the inherited bill-manage proxy to a fixed service path and adds five operations:
 * AuditingBill, CheckBill, DeleteBill, LoadBillData and SaveBill. Each is offered twice. One
 * overload hands an onSuccess handler and a null last argument to base.Invoke, and the other
 * returns base.Invoke's IHashObject. All but LoadBillData send a single entry keyed "ABillParams",
 * and LoadBillData uses "loadParams". Because the operation names and keys are literal strings,
 * adding or renaming an operation means editing both overloads' strings.
 */
namespace CommonServer.Bills.BillsManage.CAManage.Proxy
{
    using Carpa.Collections;
    using Carpa.Net;
    using CommonServer.Bills.BillsManage.Proxy;
    using System.Runtime.CompilerServices;

    public class BillOtherPayMentManageServiceProxy : BillManageServiceProxy
    {
        public BillOtherPayMentManageServiceProxy() : base("CommonServer/CommonServer.Bills.BillsManage.CAManage.BillOtherPayMentManageService.ajax")
        {
        }

        /// <summary>
        /// AuditingBill is the one operation this proxy adds beyond the set found in the purchase
        /// proxy, and it uses the same "ABillParams" key.
        /// </summary>
        public void AuditingBill(IHashObject ABillParams, WebServiceSucceedEventHandler<IHashObject> onSuccess)
        {
            base.Invoke<IHashObject>("AuditingBill", new HashObject(new string[] { "ABillParams" }, new object[] { ABillParams }), onSuccess, null);
        }

        /// <summary>
        /// Returns base.Invoke's IHashObject directly with a request identical to the handler
        /// overload above.
        /// </summary>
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

        public void DeleteBill(IHashObject ABillParams, WebServiceSucceedEventHandler<IHashObject> onSuccess)
        {
            base.Invoke<IHashObject>("DeleteBill", new HashObject(new string[] { "ABillParams" }, new object[] { ABillParams }), onSuccess, null);
        }

        public IHashObject DeleteBill(IHashObject ABillParams)
        {
            return base.Invoke<IHashObject>("DeleteBill", new HashObject(new string[] { "ABillParams" }, new object[] { ABillParams }));
        }

        /// <summary>
        /// Unlike its neighbours, this overload sends its argument under "loadParams".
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
        /// SaveBill packs its argument exactly as AuditingBill, CheckBill and DeleteBill do; only
        /// the operation string differs.
        /// </summary>
        public void SaveBill(IHashObject ABillParams, WebServiceSucceedEventHandler<IHashObject> onSuccess)
        {
            base.Invoke<IHashObject>("SaveBill", new HashObject(new string[] { "ABillParams" }, new object[] { ABillParams }), onSuccess, null);
        }

        public IHashObject SaveBill(IHashObject ABillParams)
        {
            return base.Invoke<IHashObject>("SaveBill", new HashObject(new string[] { "ABillParams" }, new object[] { ABillParams }));
        }
    }
}
