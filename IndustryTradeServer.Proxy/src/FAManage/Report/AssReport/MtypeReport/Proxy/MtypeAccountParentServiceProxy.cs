/*
 * Abstract base that adds GetAccountBook and GetBeginData on top of FAManageServiceProxy; a
 * subclass passes its own service path through the constructor. Each operation comes as a pair:
 * one overload delivers the result to a success handler and one returns it from Invoke. Both
 * members of a pair send the same operation name and a single queryParams argument.
 */
using System;
using System.Collections;
using System.Collections.Generic;
using Carpa.Collections;
using Carpa.Net;
using CommonServer.Report;
using System.Collections.Generic;
using IndustryTradeServer.FAManage.Common.Proxy;
using IndustryTradeServer.FAManage.Report.AssReport.Proxy;

namespace IndustryTradeServer.FAManage.Report.AssReport.MtypeReport.Proxy
{
    /// <summary>
    /// 类MtypeAccountParentServiceProxy不是供开发人员使用来定义自己的自动化类.除非你完全知道你
    /// 在做什么,否则不要尝试去修改这个类.
    /// 
    /// 这个类是从它自己的WebService中自动产生出C#源代码.就象一个Web应用程序使用Web服务,Silver
    /// 系统会使用这个类来调用WebService,每个WebService都会自动产生出一个类似与这样的
    /// 远程代理(Remote Proxy)类
    /// </summary>
    /// <remarks>
    /// 如果还不理解什么是代理类请参阅.net FrameWrok SDK帮助
    /// </remarks>
    /// <seealso cref="FAManageServiceProxy" />
    public abstract class MtypeAccountParentServiceProxy : FAManageServiceProxy
    {
        /// <summary>
        /// 构造函数
        /// </summary>
        /// <param name="servicePath">加了"/"的AppDomain下的相对路径</param>
        protected MtypeAccountParentServiceProxy(String servicePath)
            : base(servicePath)
        {
        }

        /// <summary>
        /// Both operations in this class take a queryParams hash under the same name, and the hash
        /// is forwarded untouched.
        /// </summary>
        public void GetAccountBook(IHashObject queryParams, WebServiceSucceedEventHandler<IList> onSuccess) {
            String methodName = "GetAccountBook";
            String[] parameterNames = new String[] { "queryParams" };
            Object[] arguments = new Object[] { queryParams };
            this.Invoke<IList>(methodName, new HashObject(parameterNames, arguments), onSuccess, null);
        }

        /// <summary>
        /// Returns the IList straight from Invoke; the handler overload above sends the identical
        /// request.
        /// </summary>
        public IList GetAccountBook(IHashObject queryParams) {
            String methodName = "GetAccountBook";
            String[] parameterNames = new String[] { "queryParams" };
            Object[] arguments = new Object[] { queryParams };
            return this.Invoke<IList>(methodName, new HashObject(parameterNames, arguments));
        }

        /// <summary>
        /// Unlike GetAccountBook, the result is a single IHashObject rather than a list, so callers
        /// read named values instead of iterating a list.
        /// </summary>
        public void GetBeginData(IHashObject queryParams, WebServiceSucceedEventHandler<IHashObject> onSuccess)
        {
            String methodName = "GetBeginData";
            String[] parameterNames = new String[] { "queryParams" };
            Object[] arguments = new Object[] { queryParams };
            this.Invoke<IHashObject>(methodName, new HashObject(parameterNames, arguments), onSuccess, null);
        }

        public IHashObject GetBeginData(IHashObject queryParams)
        {
            String methodName = "GetBeginData";
            String[] parameterNames = new String[] { "queryParams" };
            Object[] arguments = new Object[] { queryParams };
            return this.Invoke<IHashObject>(methodName, new HashObject(parameterNames, arguments));
        }
    }
}
