/*
 * Binds the inherited bill-manage proxy to a fixed service path and exposes four operations, each
 * in two overloads. One overload takes an onSuccess handler and passes null as Invoke's last
 * argument, and the other returns base.Invoke's value. CheckBill, DeleteBill and SaveBill send
 * their argument under the key "ABillParams", while LoadBillData uses "loadParams". The operation
 * names and keys are literal strings, so renaming a C# method or parameter leaves the request
 * unchanged.
 */
namespace CommonServer.Bills.BillsManage.BuyManage.Proxy
{
    using Carpa.Collections;
    using Carpa.Net;
    using CommonServer.Bills.BillsManage.Proxy;
    using System.Runtime.CompilerServices;

    public class BillBuyQMCheckManageServiceProxy : BillManageServiceProxy
    {
        public BillBuyQMCheckManageServiceProxy() : base("CommonServer/CommonServer.Bills.BillsManage.BuyManage.BillBuyQMCheckManageService.ajax")
        {
        }

        /// <summary>
        /// The string "CheckBill" selects the server operation; the C# method name is not used for
        /// this.
        /// </summary>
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
        /// The key here is "loadParams", unlike the other operations; keep this overload and the
        /// one below in step.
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
        /// SaveBill has the same request shape as CheckBill and DeleteBill and differs only in the
        /// operation name string.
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
