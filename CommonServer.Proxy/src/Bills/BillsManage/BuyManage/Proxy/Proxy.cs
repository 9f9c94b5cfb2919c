/*
 * Three client proxies for bill-management services, each derived from BillManageServiceProxy,
 * that differ only in the service path each constructor hands to the base class. Every class
 * exposes the same five operations (LoadBillData, DeleteBill, AuditingBill, SaveBill and
 * CheckBill), each in two forms: a callback form that returns nothing and delivers an IHashObject
 * to onSuccess, and a form that returns the IHashObject from Invoke. Each call wraps its single
 * argument in a one-entry HashObject. LoadBillData uses the key "loadParams", and the other four
 * use "ABillParams". No class here declares any fields.
 */
namespace CommonServer.Bills.BillsManage.BuyManage.Proxy
{
    using CommonServer.Bills.BillsManage.Proxy;
    using Carpa.Net;
    using Carpa.Collections;

    /// <summary>
    /// The method bodies are duplicated across the three classes in this file, so a change meant
    /// for all of them must be made in each one by hand.
    /// </summary>
    public class BillBuyRequisitionManageServiceProxy : BillManageServiceProxy
    {

        /// <summary>
        /// 初始化 BillBuyRequisitionManageServiceProxy 的新实例。
        /// </summary>
        public BillBuyRequisitionManageServiceProxy()
            : base("CommonServer/CommonServer.Bills.BillsManage.BuyManage.BillBuyRequisitionManageService.ajax")
        {
        }

        /// <summary>
        /// 载入单据数据
        /// </summary>
        public void LoadBillData(IHashObject loadParams, WebServiceSucceedEventHandler<IHashObject> onSuccess)
        {
            // Callback form: the method itself returns no value, and the loaded bill data is
            // handed to onSuccess as an IHashObject.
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
            // Builds the same request as the callback overload, but the IHashObject produced by
            // Invoke is returned to the caller instead of going to a handler.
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
            // The key "ABillParams" is a literal, so renaming the C# parameter leaves the name
            // carried in the HashObject unchanged; the same holds for every key in this file.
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
            // A null ABillParams is not checked here and is placed into the HashObject as given.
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
            // Sends "AuditingBill" as the operation name, a literal that stays fixed even if this
            // method is renamed.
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
            // Counterpart of the callback overload above; both build identical requests, so their
            // operation name and key must be kept in step when either is edited.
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
            // The name array and value array line up one to one, here a single name with a single
            // value. Adding a parameter means appending to both arrays in the same position.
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
            // This proxy neither inspects nor changes the returned IHashObject.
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
            // Uses the same argument shape as SaveBill, so the same ABillParams object can be
            // given to either call.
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
            // Returns the Invoke result directly; like every overload here, it adds no validation
            // or conversion of its own.
            return this.Invoke<IHashObject>(
                "CheckBill"
                , new HashObject(new string[] { "ABillParams" }
                    , new object[] { ABillParams }));
        }
    }


    /// <summary>
    /// Same five operations and argument keys as the requisition proxy; only the service path
    /// passed to the base constructor differs.
    /// </summary>
    public class BillBuyInvoiceManageServiceProxy : BillManageServiceProxy
    {

        /// <summary>
        /// 初始化 BillBuyInvoiceManageServiceProxy 的新实例。
        /// </summary>
        public BillBuyInvoiceManageServiceProxy()
            : base("CommonServer/CommonServer.Bills.BillsManage.BuyManage.BillBuyInvoiceManageService.ajax")
        {
        }

        /// <summary>
        /// 载入单据数据
        /// </summary>
        public void LoadBillData(IHashObject loadParams, WebServiceSucceedEventHandler<IHashObject> onSuccess)
        {
            // Loading uses the key "loadParams", not "ABillParams", which sets it apart from the
            // other four operations in this class.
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
            // Returns the loaded bill data exactly as Invoke yields it.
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
            // The result goes only to onSuccess; this overload itself returns nothing.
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
            // The ABillParams object goes into the request as given, with no check made here.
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
            // Same key and request shape as the audit call in the requisition proxy; only the
            // target service differs.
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
            // Returns the audit result as Invoke gives it, typed as IHashObject.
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
            // Callback form of the save; the handler receives the IHashObject result.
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
            // Returns the save result to the caller instead of to a handler.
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
            // Check request built with the same literal key as save, audit and delete.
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
            // Returns the Invoke result for "CheckBill" unchanged.
            return this.Invoke<IHashObject>(
                "CheckBill"
                , new HashObject(new string[] { "ABillParams" }
                    , new object[] { ABillParams }));
        }
    }


    /// <summary>
    /// Third copy of the same operation set, bound through its constructor to the expense-allotment
    /// service path.
    /// </summary>
    public class BillBuyExpenseAllotManageServiceProxy : BillManageServiceProxy
    {

        /// <summary>
        /// 初始化 BillBuyExpenseAllotManageServiceProxy 的新实例。
        /// </summary>
        public BillBuyExpenseAllotManageServiceProxy()
            : base("CommonServer/CommonServer.Bills.BillsManage.BuyManage.BillBuyExpenseAllotManageService.ajax")
        {
        }

        /// <summary>
        /// 载入单据数据
        /// </summary>
        public void LoadBillData(IHashObject loadParams, WebServiceSucceedEventHandler<IHashObject> onSuccess)
        {
            // Loading keeps its own key, "loadParams", as in the other two classes.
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
            // Returns the IHashObject from Invoke for the load request.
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
            // Delete through the callback, with the IHashObject result going to onSuccess.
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
            // Returns the delete result directly, unchanged by this proxy.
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
            // The operation name "AuditingBill" is a literal, independent of this method's C#
            // name.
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
            // Returns the audit result from Invoke without any conversion.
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
            // Save with a callback; nothing is returned from this method itself.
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
            // Returns the save result as an IHashObject.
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
            // Check with a callback; the request shape matches the other ABillParams calls.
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
            // Returns the check result from Invoke; this is the last operation in the file.
            return this.Invoke<IHashObject>(
                "CheckBill"
                , new HashObject(new string[] { "ABillParams" }
                    , new object[] { ABillParams }));
        }
    }


 
}
