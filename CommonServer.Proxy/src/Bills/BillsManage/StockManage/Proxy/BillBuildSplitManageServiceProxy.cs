/*
 * Client proxy for a single bill-management service under the stock-management path, derived from
 * BillManageServiceProxy. It offers LoadBillData, DeleteBill, AuditingBill, SaveBill and
 * CheckBill, each in a callback form whose IHashObject result goes to onSuccess and in a form that
 * returns that result. Every method builds a one-entry HashObject, keyed "loadParams" for loading
 * or "ABillParams" for the rest, and passes it with a literal operation name to the inherited
 * Invoke.
 */
namespace CommonServer.Bills.BillsManage.StockManage.Proxy
{
    using CommonServer.Bills.BillsManage.Proxy;
    using Carpa.Net;
    using Carpa.Collections;

    /// <summary>
    /// Declares no fields; the service path given to the base constructor is the only thing that
    /// sets it apart from the buy-management proxies.
    /// </summary>
    public class BillBuildSplitManageServiceProxy : BillManageServiceProxy
    {

        /// <summary>
        /// 初始化 BillBuildSplitManageServiceProxy 的新实例。
        /// </summary>
        public BillBuildSplitManageServiceProxy()
            : base("CommonServer/CommonServer.Bills.BillsManage.StockManage.BillBuildSplitManageService.ajax")
        {
        }

        /// <summary>
        /// 载入单据数据
        /// </summary>
        public void LoadBillData(IHashObject loadParams, WebServiceSucceedEventHandler<IHashObject> onSuccess)
        {
            // Callback form: the load result reaches the caller only through onSuccess.
            this.Invoke<IHashObject>(
                "LoadBillData"
                , new HashObject(new string[] { "loadParams" }
                    , new object[] { loadParams })
                , onSuccess
                , null);
        }

        /// <summary>
        /// 载入单据数据
        /// </summary>
        public IHashObject LoadBillData(IHashObject loadParams)
        {
            // Same request as the callback overload, but the IHashObject from Invoke is returned
            // directly.
            return this.Invoke<IHashObject>(
                "LoadBillData"
                , new HashObject(new string[] { "loadParams" }
                    , new object[] { loadParams }));
        }

        /// <summary>
        /// 删除
        /// </summary>
        /// <param name="ABillParams">ABillParams</param>
        public void DeleteBill(IHashObject ABillParams, WebServiceSucceedEventHandler<IHashObject> onSuccess)
        {
            // The literal key "ABillParams" stays fixed even if the C# parameter is renamed.
            this.Invoke<IHashObject>(
                "DeleteBill"
                , new HashObject(new string[] { "ABillParams" }
                    , new object[] { ABillParams })
                , onSuccess
                , null);
        }

        /// <summary>
        /// 删除
        /// </summary>
        /// <param name="ABillParams">ABillParams</param>
        public IHashObject DeleteBill(IHashObject ABillParams)
        {
            // A null ABillParams is not checked here and goes into the request as given.
            return this.Invoke<IHashObject>(
                "DeleteBill"
                , new HashObject(new string[] { "ABillParams" }
                    , new object[] { ABillParams }));
        }

        /// <summary>
        /// 审核
        /// </summary>
        /// <param name="ABillParams">ABillParams</param>
        public void AuditingBill(IHashObject ABillParams, WebServiceSucceedEventHandler<IHashObject> onSuccess)
        {
            // Sends the literal operation name "AuditingBill" with the one-entry argument map.
            this.Invoke<IHashObject>(
                "AuditingBill"
                , new HashObject(new string[] { "ABillParams" }
                    , new object[] { ABillParams })
                , onSuccess
                , null);
        }

        /// <summary>
        /// 审核
        /// </summary>
        /// <param name="ABillParams">ABillParams</param>
        public IHashObject AuditingBill(IHashObject ABillParams)
        {
            // Returns the audit result unchanged; this proxy adds no validation or conversion.
            return this.Invoke<IHashObject>(
                "AuditingBill"
                , new HashObject(new string[] { "ABillParams" }
                    , new object[] { ABillParams }));
        }

        /// <summary>
        /// 保存
        /// </summary>
        /// <param name="ABillParams">ABillParams</param>
        public void SaveBill(IHashObject ABillParams, WebServiceSucceedEventHandler<IHashObject> onSuccess)
        {
            // The name array and value array pair up by position, so a new parameter must be
            // appended to both.
            this.Invoke<IHashObject>(
                "SaveBill"
                , new HashObject(new string[] { "ABillParams" }
                    , new object[] { ABillParams })
                , onSuccess
                , null);
        }

        /// <summary>
        /// 保存
        /// </summary>
        /// <param name="ABillParams">ABillParams</param>
        public IHashObject SaveBill(IHashObject ABillParams)
        {
            // Returns the IHashObject from Invoke; this proxy does not inspect it.
            return this.Invoke<IHashObject>(
                "SaveBill"
                , new HashObject(new string[] { "ABillParams" }
                    , new object[] { ABillParams }));
        }

        /// <summary>
        /// 检查
        /// </summary>
        /// <param name="ABillParams">ABillParams</param>
        public void CheckBill(IHashObject ABillParams, WebServiceSucceedEventHandler<IHashObject> onSuccess)
        {
            // Uses the same argument shape as SaveBill, so one ABillParams object can be given to
            // either call.
            this.Invoke<IHashObject>(
                "CheckBill"
                , new HashObject(new string[] { "ABillParams" }
                    , new object[] { ABillParams })
                , onSuccess
                , null);
        }

        /// <summary>
        /// 检查
        /// </summary>
        /// <param name="ABillParams">ABillParams</param>
        public IHashObject CheckBill(IHashObject ABillParams)
        {
            // Returns the check result directly to the caller instead of to a handler.
            return this.Invoke<IHashObject>(
                "CheckBill"
                , new HashObject(new string[] { "ABillParams" }
                    , new object[] { ABillParams }));
        }
    }


 
}
