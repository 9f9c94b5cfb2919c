/*
 * Client-side proxy for a remote page service that works with type records. Each method wraps its
 * arguments in a HashObject keyed by name and hands it, with a service method name string, to the
 * inherited Invoke. Where a name has two overloads, the callback form returns nothing and delivers
 * the result to onSuccess, and the blocking form returns the typed result of Invoke.
 * SaveGXtypeInfo and GetNextUserCode exist only in callback form.
 */
using System;
using Carpa.Net;
using Carpa.Collections;

namespace CommonServer.BaseTypeInfo.Proxy
{
    /// <summary>
    /// The service address is fixed by the base constructor call, so every call from an instance of
    /// this class goes to the same .ajax endpoint.
    /// </summary>
    public class WPtypeInfoServiceProxy : Carpa.Net.PageServiceProxy
    {

        /// <summary>
        /// 默认构造函数
        /// </summary>
        public WPtypeInfoServiceProxy()
            : base("CommonServer/CommonServer.BaseTypeInfo.WPtypeInfoService.ajax")
        {
        }

        /// <param name="onSuccess">上报成功事件句柄</param>
        public void SaveGXtypeInfo(Carpa.Collections.IHashObject hashObject, System.String parid, System.String cMode, WebServiceSucceedEventHandler<Carpa.Collections.IHashObject> onSuccess)
        {
            // Three arguments go out under the keys hashObject, parid and cMode. The key array and
            // the value array are written in the same order, so each name lines up with its value;
            // reordering one array without the other would mislabel the arguments.
            Invoke("SaveGXtypeInfo", new Carpa.Collections.HashObject(new String[] { "hashObject", "parid", "cMode" }, new Object[] { hashObject, parid, cMode }), onSuccess, null);
        }

        /// <param name="typeId">System.String</param>
        /// <param name="onSuccess">上报成功事件句柄</param>
        public void CheckSalaryPiece(System.String typeId, WebServiceSucceedEventHandler<System.Int32> onSuccess)
        {
            // The reply is typed as Int32 through the handler's generic argument.
            Invoke("CheckSalaryPiece", new Carpa.Collections.HashObject(new String[] { "typeId" }, new Object[] { typeId }), onSuccess, null);
        }

        /// <param name="typeId">System.String</param>
        public System.Int32 CheckSalaryPiece(System.String typeId)
        {
            // Sends the same single-key payload as the callback overload above, but returns the
            // Int32 directly.
            return Invoke<System.Int32>("CheckSalaryPiece", new Carpa.Collections.HashObject(new String[] { "typeId" }, new Object[] { typeId }));
        }

        /// <param name="typeId">System.String</param>
        /// <param name="onSuccess">上报成功事件句柄</param>
        public void CheckWorkOrderDetail(System.String typeId, WebServiceSucceedEventHandler<System.Int32> onSuccess)
        {
            Invoke("CheckWorkOrderDetail", new Carpa.Collections.HashObject(new String[] { "typeId" }, new Object[] { typeId }), onSuccess, null);
        }

        /// <param name="typeId">System.String</param>
        public System.Int32 CheckWorkOrderDetail(System.String typeId)
        {
            return Invoke<System.Int32>("CheckWorkOrderDetail", new Carpa.Collections.HashObject(new String[] { "typeId" }, new Object[] { typeId }));
        }

        /// <param name="parTypeId">System.String</param>
        /// <param name="onSuccess">上报成功事件句柄</param>
        public void GetNextUserCode(System.String parTypeId, WebServiceSucceedEventHandler<System.String> onSuccess)
        {
            // The result arrives as a String through onSuccess; no blocking overload is offered.
            Invoke("GetNextUserCode", new Carpa.Collections.HashObject(new String[] { "parTypeId" }, new Object[] { parTypeId }), onSuccess, null);
        }

        /// <param name="onSuccess">上报成功事件句柄</param>
        public void GetServerUniqueCode(WebServiceSucceedEventHandler<System.String> onSuccess)
        {
            // A call with no arguments still passes an empty HashObject rather than none.
            Invoke("GetServerUniqueCode", new Carpa.Collections.HashObject(), onSuccess, null);
        }

        public System.String GetServerUniqueCode()
        {
            // Blocking counterpart of the callback form above, with the same method name and the
            // same empty payload.
            return Invoke<System.String>("GetServerUniqueCode", new Carpa.Collections.HashObject());
        }
    }

}
