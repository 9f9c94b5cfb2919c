/*
 * Exposes the account clean-up service to client code as paired remote calls. Each operation has
 * one overload that hands the result to a WebServiceSucceedEventHandler and returns nothing, and
 * one that returns the result straight from Invoke. Both members of a pair send the same operation
 * name and named arguments, so they must be changed together. The constructor pins the service
 * path, and invocation comes from FAManageServiceProxy.
 */
using System;
using System.Collections;
using System.Collections.Generic;
using Carpa.Collections;
using Carpa.Net;
using CommonServer.Report;
using System.Collections.Generic;
using IndustryTradeServer.FAManage.Common.Proxy;

namespace IndustryTradeServer.FAManage.BusinessManage.Proxy {
    /// <summary>
    /// 类AccountCleanUpServiceProxy是供开发人员使用来定义自己的自动化类.开发人员
    /// 可以编辑这个类来可以定制他自己的自动化类
    /// </summary>
    public class AccountCleanUpServiceProxy : FAManageServiceProxy {
        /// <summary>
        /// 构造函数
        /// </summary>
        public AccountCleanUpServiceProxy()
            : base("IndustryTradeServer/IndustryTradeServer.FAManage.BusinessManage.AccountCleanUpService.ajax") {
        }

        /// <summary>
        /// Forwards the caller's query hash as one named argument, queryParams. The hash is not
        /// inspected here, so its keys must be the ones the service reads.
        /// </summary>
        public void LoadGridData(IHashObject queryParams, WebServiceSucceedEventHandler<IList> onSuccess) {
            String methodName = "LoadGridData";
            String[] parameterNames = new String[] { "queryParams" };
            Object[] arguments = new Object[] { queryParams };
            this.Invoke<IList>(methodName, new HashObject(parameterNames, arguments), onSuccess, null);
        }

        /// <summary>
        /// Sends the same request as the handler overload above, but returns the IList to the
        /// caller instead of delivering it to a handler.
        /// </summary>
        public IList LoadGridData(IHashObject queryParams) {
            String methodName = "LoadGridData";
            String[] parameterNames = new String[] { "queryParams" };
            Object[] arguments = new Object[] { queryParams };
            return this.Invoke<IList>(methodName, new HashObject(parameterNames, arguments));
        }

        /// <summary>
        /// The two int codes are boxed into the object array and sent under the names OldVchcode
        /// and NewVchcode, capitalised exactly as written.
        /// </summary>
        public void P_CW_CreateDlyAgain(int OldVchcode, int NewVchcode, string ErrorMessage, WebServiceSucceedEventHandler<IHashObject> onSuccess) {
            String methodName = "P_CW_CreateDlyAgain";
            String[] parameterNames = new String[] { "OldVchcode", "NewVchcode", "ErrorMessage" };
            Object[] arguments = new Object[] { OldVchcode, NewVchcode, ErrorMessage };
            this.Invoke<IHashObject>(methodName, new HashObject(parameterNames, arguments), onSuccess, null);
        }

        /// <summary>
        /// ErrorMessage is only sent as an input value, and nothing is written back to the caller's
        /// variable. The returned IHashObject is the only result this method hands back.
        /// </summary>
        public IHashObject P_CW_CreateDlyAgain(int OldVchcode, int NewVchcode, string ErrorMessage) {
            String methodName = "P_CW_CreateDlyAgain";
            String[] parameterNames = new String[] { "OldVchcode", "NewVchcode", "ErrorMessage" };
            Object[] arguments = new Object[] { OldVchcode, NewVchcode, ErrorMessage };
            return this.Invoke<IHashObject>(methodName, new HashObject(parameterNames, arguments));
        }

        /// <summary>
        /// Sends vchcode in lower case, unlike the capitalised OldVchcode of P_CW_CreateDlyAgain.
        /// Names go out exactly as spelled, so match them to the service rather than to this file's
        /// style.
        /// </summary>
        public void P_CW_CleanUpVoucher(int vchcode, string ErrorMessage, WebServiceSucceedEventHandler<IHashObject> onSuccess) {
            String methodName = "P_CW_CleanUpVoucher";
            String[] parameterNames = new String[] { "vchcode", "ErrorMessage" };
            Object[] arguments = new Object[] { vchcode, ErrorMessage };
            this.Invoke<IHashObject>(methodName, new HashObject(parameterNames, arguments), onSuccess, null);
        }

        public IHashObject P_CW_CleanUpVoucher(int vchcode, string ErrorMessage) {
            String methodName = "P_CW_CleanUpVoucher";
            String[] parameterNames = new String[] { "vchcode", "ErrorMessage" };
            Object[] arguments = new Object[] { vchcode, ErrorMessage };
            return this.Invoke<IHashObject>(methodName, new HashObject(parameterNames, arguments));
        }

        /// <summary>
        /// Takes a single Period int and delivers an int, not a hash, to the handler.
        /// </summary>
        public void P_CW_CleanUpAccount(int Period, WebServiceSucceedEventHandler<int> onSuccess) {
            String methodName = "P_CW_CleanUpAccount";
            String[] parameterNames = new String[] { "Period" };
            Object[] arguments = new Object[] { Period };
            this.Invoke<int>(methodName, new HashObject(parameterNames, arguments), onSuccess, null);
        }

        public int P_CW_CleanUpAccount(int Period) {
            String methodName = "P_CW_CleanUpAccount";
            String[] parameterNames = new String[] { "Period" };
            Object[] arguments = new Object[] { Period };
            return this.Invoke<int>(methodName, new HashObject(parameterNames, arguments));
        }
    }
}
