/*
 * Proxy for a bill management service that extends the base bill-manage proxy with load, delete,
 * audit, save and check calls. Every call packs its single input into a HashObject and hands it,
 * with the operation name, to the inherited Invoke. The callback overloads return nothing and
 * report the IHashObject reply through onSuccess, while the blocking overloads return that reply.
 * Loading keys its input as loadParams, and the other four operations key theirs as ABillParams.
 */
using System;
using Carpa.Net;
using Carpa.Collections;

namespace CommonServer.Bills.BillsManage.CAManage.Proxy
{
    /// <summary>
    /// Only the constructor's endpoint path separates this proxy from the other bill-manage proxies
    /// that declare identically named methods.
    /// </summary>
    public class BillIniSettleManageServiceProxy : CommonServer.Bills.BillsManage.Proxy.BillManageServiceProxy
    {

        /// <summary>
        /// 默认构造函数
        /// </summary>
        public BillIniSettleManageServiceProxy()
            : base("CommonServer/CommonServer.Bills.BillsManage.CAManage.BillIniSettleManageService.ajax")
        {
        }

        /// <param name="onSuccess">上报成功事件句柄</param>
        public void LoadBillData(Carpa.Collections.IHashObject loadParams, WebServiceSucceedEventHandler<Carpa.Collections.IHashObject> onSuccess)
        {
            // The caller's load parameters are sent nested under one key, not spread into the
            // payload.
            Invoke("LoadBillData", new Carpa.Collections.HashObject(new String[] { "loadParams" }, new Object[] { loadParams }), onSuccess, null);
        }

        public Carpa.Collections.IHashObject LoadBillData(Carpa.Collections.IHashObject loadParams)
        {
            // Same request as the callback overload, returned synchronously.
            return Invoke<Carpa.Collections.IHashObject>("LoadBillData", new Carpa.Collections.HashObject(new String[] { "loadParams" }, new Object[] { loadParams }));
        }

        /// <param name="onSuccess">上报成功事件句柄</param>
        public void DeleteBill(Carpa.Collections.IHashObject ABillParams, WebServiceSucceedEventHandler<Carpa.Collections.IHashObject> onSuccess)
        {
            // The bill parameters go out under ABillParams. That key string, not the C# parameter
            // name, is what the request carries.
            Invoke("DeleteBill", new Carpa.Collections.HashObject(new String[] { "ABillParams" }, new Object[] { ABillParams }), onSuccess, null);
        }

        public Carpa.Collections.IHashObject DeleteBill(Carpa.Collections.IHashObject ABillParams)
        {
            return Invoke<Carpa.Collections.IHashObject>("DeleteBill", new Carpa.Collections.HashObject(new String[] { "ABillParams" }, new Object[] { ABillParams }));
        }

        /// <param name="onSuccess">上报成功事件句柄</param>
        public void AuditingBill(Carpa.Collections.IHashObject ABillParams, WebServiceSucceedEventHandler<Carpa.Collections.IHashObject> onSuccess)
        {
            // Audit, delete, save and check build identical payloads, and only the first string
            // argument tells them apart.
            Invoke("AuditingBill", new Carpa.Collections.HashObject(new String[] { "ABillParams" }, new Object[] { ABillParams }), onSuccess, null);
        }

        public Carpa.Collections.IHashObject AuditingBill(Carpa.Collections.IHashObject ABillParams)
        {
            return Invoke<Carpa.Collections.IHashObject>("AuditingBill", new Carpa.Collections.HashObject(new String[] { "ABillParams" }, new Object[] { ABillParams }));
        }

        /// <param name="onSuccess">上报成功事件句柄</param>
        public void SaveBill(Carpa.Collections.IHashObject ABillParams, WebServiceSucceedEventHandler<Carpa.Collections.IHashObject> onSuccess)
        {
            // Save reports its IHashObject reply through onSuccess.
            Invoke("SaveBill", new Carpa.Collections.HashObject(new String[] { "ABillParams" }, new Object[] { ABillParams }), onSuccess, null);
        }

        public Carpa.Collections.IHashObject SaveBill(Carpa.Collections.IHashObject ABillParams)
        {
            // Blocking save: the reply is returned to the caller instead of being passed to a
            // handler.
            return Invoke<Carpa.Collections.IHashObject>("SaveBill", new Carpa.Collections.HashObject(new String[] { "ABillParams" }, new Object[] { ABillParams }));
        }

        /// <param name="onSuccess">上报成功事件句柄</param>
        public void CheckBill(Carpa.Collections.IHashObject ABillParams, WebServiceSucceedEventHandler<Carpa.Collections.IHashObject> onSuccess)
        {
            Invoke("CheckBill", new Carpa.Collections.HashObject(new String[] { "ABillParams" }, new Object[] { ABillParams }), onSuccess, null);
        }

        public Carpa.Collections.IHashObject CheckBill(Carpa.Collections.IHashObject ABillParams)
        {
            // The check reply is typed as IHashObject by the generic argument of Invoke.
            return Invoke<Carpa.Collections.IHashObject>("CheckBill", new Carpa.Collections.HashObject(new String[] { "ABillParams" }, new Object[] { ABillParams }));
        }
    }

}
