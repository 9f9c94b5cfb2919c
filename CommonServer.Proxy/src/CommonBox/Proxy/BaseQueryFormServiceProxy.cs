/*
 * Sends string typeId lookups to the query form service and hands back what the server returns.
 * Nearly every lookup comes as a pair. One overload passes an onSuccess handler to the inherited
 * Invoke and returns void; the other omits the handler and returns Invoke's result, an
 * IHashObject, or an IList for GetBillsInUse. Each call wraps its arguments in a HashObject and
 * names the server method with a string literal equal to the C# method name. The class keeps no
 * fields, so calls are independent of one another and of their order.
 */
namespace CommonServer.CommonBox.Proxy
{
    using Carpa.Net;
    using Carpa.Collections;

    /// <summary>
    /// 单据查询条件选择框后台服务提供者
    /// </summary>
    public class BaseQueryFormServiceProxy : PageServiceProxy
    {
         /// <summary>
         /// The URL given to the base class is this proxy's only setting; every Invoke below goes
         /// to that service.
         /// </summary>
         public BaseQueryFormServiceProxy() : base("CommonServer/CommonServer.CommonBox.BaseQueryFormService.ajax")
        {
        }

         /// <summary>
        /// 获取名称
        /// </summary>
        /// <param name="typeId">类型ID</param>
        /// <param name="onSuccess">回调返回名称信息</param>
        public void GetAtypeName(string typeId, WebServiceSucceedEventHandler<IHashObject> onSuccess)
        {
            // The literal "GetAtypeName" is what selects the server method; renaming the C# method
            // alone leaves the request unchanged.
            this.Invoke<IHashObject>("GetAtypeName", new HashObject(
                new string[] { "typeId" },
                new object[] { typeId }),
                onSuccess);
        }
        /// <summary>
        /// Same request as the overload above, but without a handler; the IHashObject produced by
        /// Invoke is returned to the caller.
        /// </summary>
        public IHashObject GetAtypeName(string typeId)
        {
            return this.Invoke<IHashObject>("GetAtypeName", new HashObject(
                new string[] { "typeId" },
                new object[] { typeId }));
        }
        /// <summary>
        /// 获取名称
        /// </summary>
        /// <param name="typeId">类型ID</param>
        /// <param name="onSuccess">回调返回名称信息</param>
        public void GetBtypeName(string typeId, string mode, WebServiceSucceedEventHandler<IHashObject> onSuccess)
        {
            // mode is sent as a second key after typeId; the key array and the value array must
            // stay in the same order.
            this.Invoke<IHashObject>("GetBtypeName", new HashObject(
                new string[] { "typeId", "mode" },
                new object[] { typeId, mode }),
                onSuccess);
        }

        /// <summary>
        /// Return-value form taking the same typeId and mode pair; the result comes back directly
        /// instead of through onSuccess.
        /// </summary>
        public IHashObject GetBtypeName(string typeId, string mode)
        {
           return this.Invoke<IHashObject>("GetBtypeName", new HashObject(
                new string[] { "typeId", "mode" },
                new object[] { typeId, mode }));
            
        }

        /// <summary>
        /// 获取品名
        /// </summary>
        /// <param name="typeId">品名ID</param>
        /// <param name="onSuccess">回调返回品名信息</param>
        public void GetPtypeName(string typeId, WebServiceSucceedEventHandler<IHashObject> onSuccess)
        {
            // Sends only the key "typeId"; the result reaches onSuccess as an IHashObject.
            this.Invoke<IHashObject>("GetPtypeName", new HashObject(
                new string[] { "typeId" },
                new object[] { typeId }),
                onSuccess);
        }
        /// <summary>
        /// Builds the identical HashObject as the callback form and returns Invoke's result.
        /// </summary>
        public IHashObject GetPtypeName(string typeId)
        {
            return this.Invoke<IHashObject>("GetPtypeName", new HashObject(
                new string[] { "typeId" },
                new object[] { typeId }));
        }

        /// <summary>
        /// 获取名称
        /// </summary>
        /// <param name="typeId">类型ID</param>
        /// <param name="onSuccess">回调返回名称信息</param>
        public void GetTitypeName(string typeId, WebServiceSucceedEventHandler<IHashObject> onSuccess)
        {
            // The request carries the server method string "GetTitypeName", spelled exactly as
            // written, plus the single key "typeId".
            this.Invoke<IHashObject>("GetTitypeName", new HashObject(
                new string[] { "typeId" },
                new object[] { typeId }),
                onSuccess);
        }
        /// <summary>
        /// Handler-free counterpart of GetTitypeName; the caller receives the IHashObject as the
        /// return value.
        /// </summary>
        public IHashObject GetTitypeName(string typeId)
        {
            return this.Invoke<IHashObject>("GetTitypeName", new HashObject(
                new string[] { "typeId" },
                new object[] { typeId }));
        }


        /// <summary>
        /// 获取名称
        /// </summary>
        /// <param name="typeId">类型ID</param>
        /// <param name="onSuccess">回调返回名称信息</param>
        public void GetEtypeName(string typeId, WebServiceSucceedEventHandler<IHashObject> onSuccess)
        {
            // typeId is passed on as a string without parsing, so any format the caller supplies
            // is forwarded unchanged.
            this.Invoke<IHashObject>("GetEtypeName", new HashObject(
                new string[] { "typeId" },
                new object[] { typeId }),
                onSuccess);
        }
        /// <summary>
        /// Returns the IHashObject from Invoke directly; the arguments are the same as in the
        /// callback form.
        /// </summary>
        public IHashObject GetEtypeName(string typeId)
        {
            return this.Invoke<IHashObject>("GetEtypeName", new HashObject(
                new string[] { "typeId" },
                new object[] { typeId }));
        }

        /// <summary>
        /// 获取名称
        /// </summary>
        /// <param name="typeId">类型ID</param>
        /// <param name="onSuccess">回调返回名称信息</param>
        public void GetKtypeName(string typeId, WebServiceSucceedEventHandler<IHashObject> onSuccess)
        {
            // Same one-key pattern: "typeId" paired with the typeId value, sent to "GetKtypeName".
            this.Invoke<IHashObject>("GetKtypeName", new HashObject(
                new string[] { "typeId" },
                new object[] { typeId }),
                onSuccess);
        }
        /// <summary>
        /// Return-value overload of GetKtypeName; no handler is given to Invoke.
        /// </summary>
        public IHashObject GetKtypeName(string typeId)
        {
            return this.Invoke<IHashObject>("GetKtypeName", new HashObject(
                new string[] { "typeId" },
                new object[] { typeId }));
        }

        /// <summary>
        /// 获取名称
        /// </summary>
        /// <param name="typeId">类型ID</param>
        /// <param name="onSuccess">回调返回名称信息</param>
        public void GetDtypeName(string typeId, WebServiceSucceedEventHandler<IHashObject> onSuccess)
        {
            // Sends "typeId" to the server method "GetDtypeName" and passes the IHashObject result
            // to onSuccess.
            this.Invoke<IHashObject>("GetDtypeName", new HashObject(
                new string[] { "typeId" },
                new object[] { typeId }),
                onSuccess);
        }
        /// <summary>
        /// Returns the IHashObject directly instead of calling a handler.
        /// </summary>
        public IHashObject GetDtypeName(string typeId)
        {
            return this.Invoke<IHashObject>("GetDtypeName", new HashObject(
                new string[] { "typeId" },
                new object[] { typeId }));
        }

        /// <summary>
        /// 获取名称
        /// </summary>
        /// <param name="typeId">类型ID</param>
        /// <param name="onSuccess">回调返回名称信息</param>
        public void GetVchTypeName(string typeId, WebServiceSucceedEventHandler<IHashObject> onSuccess)
        {
            // The server method string uses a capital T, "GetVchTypeName", and is sent exactly as
            // written.
            this.Invoke<IHashObject>("GetVchTypeName", new HashObject(
                new string[] { "typeId" },
                new object[] { typeId }),
                onSuccess);
        }
        /// <summary>
        /// Return-value form of GetVchTypeName with the same single key.
        /// </summary>
        public IHashObject GetVchTypeName(string typeId)
        {
            return this.Invoke<IHashObject>("GetVchTypeName", new HashObject(
                new string[] { "typeId" },
                new object[] { typeId }));
        }
        /// <summary>
        /// 获取名称
        /// </summary>
        /// <param name="typeId">类型ID</param>
        /// <param name="onSuccess">回调返回名称信息</param>
        public void GetQTypeName(string typeId, WebServiceSucceedEventHandler<IHashObject> onSuccess)
        {
            // Sends "GetQTypeName" with one key; the handler receives the IHashObject.
            this.Invoke<IHashObject>("GetQTypeName", new HashObject(
                new string[] { "typeId" },
                new object[] { typeId }),
                onSuccess);
        }

        /// <summary>
        /// Handler-free counterpart; Invoke's IHashObject is returned to the caller.
        /// </summary>
        public IHashObject GetQTypeName(string typeId)
        {
            return this.Invoke<IHashObject>("GetQTypeName", new HashObject(
                new string[] { "typeId" },
                new object[] { typeId }));
        }

        /// <summary>
        /// 获取Custom1名字
        /// </summary>
        /// <param name="typeId">类型ID</param>
        /// <param name="onSuccess">回调返回名称信息</param>
        public void GetCustom1Name(string typeId, WebServiceSucceedEventHandler<IHashObject> onSuccess)
        {
            // Custom1 through Custom4 each call a separate server method rather than one method
            // with an index, so a fifth would need its own pair of overloads.
            this.Invoke<IHashObject>("GetCustom1Name", new HashObject(
                new string[] { "typeId" },
                new object[] { typeId }),
                onSuccess);
        }

        /// <summary>
        /// Returns the Custom1 lookup result directly.
        /// </summary>
        public IHashObject GetCustom1Name(string typeId)
        {
            return this.Invoke<IHashObject>("GetCustom1Name", new HashObject(
                new string[] { "typeId" },
                new object[] { typeId }));
        }

        /// <summary>
        /// 获取Custom2名字
        /// </summary>
        /// <param name="typeId">类型ID</param>
        /// <param name="onSuccess">回调返回名称信息</param>
        public void GetCustom2Name(string typeId, WebServiceSucceedEventHandler<IHashObject> onSuccess)
        {
            // Same shape as GetCustom1Name, but sent to "GetCustom2Name".
            this.Invoke<IHashObject>("GetCustom2Name", new HashObject(
                new string[] { "typeId" },
                new object[] { typeId }),
                onSuccess);
        }

        /// <summary>
        /// Return-value form for "GetCustom2Name".
        /// </summary>
        public IHashObject GetCustom2Name(string typeId)
        {
            return this.Invoke<IHashObject>("GetCustom2Name", new HashObject(
                new string[] { "typeId" },
                new object[] { typeId }));
        }
        /// <summary>
        /// 获取Custom3名字
        /// </summary>
        /// <param name="typeId">类型ID</param>
        /// <param name="onSuccess">回调返回名称信息</param>
        public void GetCustom3Name(string typeId, WebServiceSucceedEventHandler<IHashObject> onSuccess)
        {
            // Sends typeId to "GetCustom3Name" and passes the result to onSuccess.
            this.Invoke<IHashObject>("GetCustom3Name", new HashObject(
                new string[] { "typeId" },
                new object[] { typeId }),
                onSuccess);
        }

        /// <summary>
        /// Return-value form for "GetCustom3Name".
        /// </summary>
        public IHashObject GetCustom3Name(string typeId)
        {
            return this.Invoke<IHashObject>("GetCustom3Name", new HashObject(
                new string[] { "typeId" },
                new object[] { typeId }));
        }

        /// <summary>
        /// 获取Custom4名字
        /// </summary>
        /// <param name="typeId">类型ID</param>
        /// <param name="onSuccess">回调返回名称信息</param>
        public void GetCustom4Name(string typeId, WebServiceSucceedEventHandler<IHashObject> onSuccess)
        {
            // Sends typeId to "GetCustom4Name" and passes the result to onSuccess.
            this.Invoke<IHashObject>("GetCustom4Name", new HashObject(
                new string[] { "typeId" },
                new object[] { typeId }),
                onSuccess);
        }

        /// <summary>
        /// Return-value form for "GetCustom4Name".
        /// </summary>
        public IHashObject GetCustom4Name(string typeId)
        {
            return this.Invoke<IHashObject>("GetCustom4Name", new HashObject(
                new string[] { "typeId" },
                new object[] { typeId }));
        }

        /// <summary>
        /// 获取UserDefine名字
        /// </summary>
        /// <param name="typeId">类型ID</param>
        /// <param name="onSuccess">回调返回名称信息</param>
        public void GetUserDefineName(string typeId, WebServiceSucceedEventHandler<IHashObject> onSuccess)
        {
            // Sends typeId under "typeId" to "GetUserDefineName"; the result comes back as an
            // IHashObject through the handler.
            this.Invoke<IHashObject>("GetUserDefineName", new HashObject(
                new string[] { "typeId" },
                new object[] { typeId }),
                onSuccess);
        }

        /// <summary>
        /// Returns the "GetUserDefineName" result directly.
        /// </summary>
        public IHashObject GetUserDefineName(string typeId)
        {
            return this.Invoke<IHashObject>("GetUserDefineName", new HashObject(
                new string[] { "typeId" },
                new object[] { typeId }));
        }


        /// <summary>
        /// 获取仓库名称
        /// </summary>
        /// <param name="typeId">仓库ID</param>
        /// <param name="onSuccess">回调返回仓库信息</param>
        public void GetWTypeName(string typeId, WebServiceSucceedEventHandler<IHashObject> onSuccess)
        {
            // The method string "GetWTypeName" keeps its capital T and is sent exactly as written.
            this.Invoke<IHashObject>("GetWTypeName", new HashObject(
                new string[] { "typeId" },
                new object[] { typeId }),
                onSuccess);
        }
        /// <summary>
        /// 获取仓库名称
        /// </summary>
        /// <param name="typeId">仓库ID</param>
        public IHashObject GetWTypeName(string typeId)
        {
            // Builds the same single-key HashObject as the callback overload and returns Invoke's
            // IHashObject.
            return this.Invoke<IHashObject>("GetWTypeName", new HashObject(
                new string[] { "typeId" },
                new object[] { typeId }));
        }

        /// <summary>
        /// 获取名称
        /// </summary>
        /// <param name="typeId">类型ID</param>
        /// <param name="onSuccess">回调返回名称信息</param>
        public void GetMTypeName(string typeId, WebServiceSucceedEventHandler<IHashObject> onSuccess)
        {
            // Sends typeId to "GetMTypeName" and hands the result to onSuccess.
            this.Invoke<IHashObject>("GetMTypeName", new HashObject(
                new string[] { "typeId" },
                new object[] { typeId }),
                onSuccess);
        }

        /// <summary>
        /// Return-value form of GetMTypeName.
        /// </summary>
        public IHashObject GetMTypeName(string typeId)
        {
            return this.Invoke<IHashObject>("GetMTypeName", new HashObject(
                new string[] { "typeId" },
                new object[] { typeId }));
        }

        /// <summary>
        /// 获取费用项目
        /// </summary>
        /// <param name="typeId">类型ID</param>
        /// <param name="onSuccess">回调返回名称信息</param>
        public void GetFeeName(string typeId, WebServiceSucceedEventHandler<IHashObject> onSuccess)
        {
            // Same single-key request, sent to "GetFeeName".
            this.Invoke<IHashObject>("GetFeeName", new HashObject(
                new string[] { "typeId" },
                new object[] { typeId }),
                onSuccess);
        }

        /// <summary>
        /// Returns the "GetFeeName" result directly.
        /// </summary>
        public IHashObject GetFeeName(string typeId)
        {
            return this.Invoke<IHashObject>("GetFeeName", new HashObject(
                new string[] { "typeId" },
                new object[] { typeId }));
        }

        /// <summary>
        /// 获取名称
        /// </summary>
        /// <param name="typeId">类型ID</param>
        /// <param name="onSuccess">回调返回名称信息</param>
        public void GetOPtypeName(string typeId, WebServiceSucceedEventHandler<IHashObject> onSuccess)
        {
            // Sends typeId to "GetOPtypeName" and hands the result to onSuccess.
            this.Invoke<IHashObject>("GetOPtypeName", new HashObject(
                new string[] { "typeId" },
                new object[] { typeId }),
                onSuccess);
        }

        /// <summary>
        /// Return-value form of GetOPtypeName.
        /// </summary>
        public IHashObject GetOPtypeName(string typeId)
        {
            return this.Invoke<IHashObject>("GetOPtypeName", new HashObject(
                new string[] { "typeId" },
                new object[] { typeId }));
        }

        /// <summary>
        /// 获取挂账类型
        /// </summary>
        /// <param name="typeId">类型ID</param>
        /// <param name="onSuccess">回调返回名称信息</param>
        public void GetGZtypeName(string typeId, WebServiceSucceedEventHandler<IHashObject> onSuccess)
        {
            // Sends typeId to "GetGZtypeName" and hands the result to onSuccess.
            this.Invoke<IHashObject>("GetGZtypeName", new HashObject(
                new string[] { "typeId" },
                new object[] { typeId }),
                onSuccess);
        }

        /// <summary>
        /// Return-value form of GetGZtypeName.
        /// </summary>
        public IHashObject GetGZtypeName(string typeId)
        {
            return this.Invoke<IHashObject>("GetGZtypeName", new HashObject(
                new string[] { "typeId" },
                new object[] { typeId }));
        }

        /// <summary>
        /// 获取名称
        /// </summary>
        /// <param name="typeId">类型ID</param>
        /// <param name="onSuccess">回调返回名称信息</param>
        public void GetGXtypeName(string typeId, WebServiceSucceedEventHandler<IHashObject> onSuccess)
        {
            // Sends typeId to "GetGXtypeName" and hands the result to onSuccess.
            this.Invoke<IHashObject>("GetGXtypeName", new HashObject(
                new string[] { "typeId" },
                new object[] { typeId }),
                onSuccess);
        }

        /// <summary>
        /// Return-value form of GetGXtypeName.
        /// </summary>
        public IHashObject GetGXtypeName(string typeId)
        {
            return this.Invoke<IHashObject>("GetGXtypeName", new HashObject(
                new string[] { "typeId" },
                new object[] { typeId }));
        }


        /// <summary>
        /// 获取名称
        /// </summary>
        /// <param name="typeId">类型ID</param>
        /// <param name="onSuccess">回调返回名称信息</param>
        public void GetPositionName(string typeId, WebServiceSucceedEventHandler<IHashObject> onSuccess)
        {
            // Sends typeId to "GetPositionName" and hands the result to onSuccess.
            this.Invoke<IHashObject>("GetPositionName", new HashObject(
                new string[] { "typeId" },
                new object[] { typeId }),
                onSuccess);
        }

        /// <summary>
        /// Return-value form of GetPositionName.
        /// </summary>
        public IHashObject GetPositionName(string typeId)
        {
            return this.Invoke<IHashObject>("GetPositionName", new HashObject(
                new string[] { "typeId" },
                new object[] { typeId }));
        }

        /// <summary>
        /// 获得已经绑定的单据
        /// </summary>
        /// <param name="vchtypes">调拨类型（调出调入）</param>
        /// <param name="billNames">已经绑定的调拨类型(调出调入)</param>
        /// <param name="onSuccess">返回集合信息</param>
        public void GetBillsInUse(string vchtypes, string billNames, WebServiceSucceedEventHandler<System.Collections.IList> onSuccess)
        {
            // Sends two string keys, "vchtypes" and "billNames". The result is a non-generic
            // IList, so its elements come back as object and must be cast by the caller.
            this.Invoke<System.Collections.IList>("GetBillsInUse", new Carpa.Collections.HashObject(
                   new string[] { "vchtypes", "billNames" },
                   new object[] { vchtypes, billNames }),
                   onSuccess);
        }
        /// <summary>
        /// 获得已经绑定的单据
        /// </summary>
        /// <param name="vchtypes">调拨类型（调出调入）</param>
        /// <param name="billNames">已经绑定的调拨类型(调出调入)</param>
        public System.Collections.IList GetBillsInUse(string vchtypes, string billNames)
        {
           // Sends the same two keys as above and returns the IList directly rather than through a
           // handler.
           return this.Invoke<System.Collections.IList>("GetBillsInUse", new Carpa.Collections.HashObject(
                   new string[] { "vchtypes", "billNames" },
                   new object[] { vchtypes, billNames }));
            
        }
    }
}
