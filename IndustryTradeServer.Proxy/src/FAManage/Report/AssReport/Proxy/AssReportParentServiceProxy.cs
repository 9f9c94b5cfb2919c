/*
 * Abstract base for report proxies over FAManageServiceProxy; subclasses pass their service path
 * up through the constructor. It adds four remote operations. CheckViewCost has only a handler
 * overload, while the other three each have a handler form and a returning form that send the same
 * name and arguments. Subclasses such as AtypeMtypeDetailServiceProxy redeclare GetDataSource with
 * the same body.
 */
using System;
using System.Collections;
using System.Collections.Generic;
using Carpa.Collections;
using Carpa.Net;
using CommonServer.Report;
using IndustryTradeServer.FAManage.Common.Proxy;

namespace IndustryTradeServer.FAManage.Report.AssReport.Proxy {
    /// <summary>
    /// 类AssReportParentServiceProxy不是供开发人员使用来定义自己的自动化类.除非你完全知道你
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
    public abstract class AssReportParentServiceProxy : FAManageServiceProxy {
        /// <summary>
        /// 构造函数
        /// </summary>
        /// <param name="servicePath">加了"/"的AppDomain下的相对路径</param>
        protected AssReportParentServiceProxy(String servicePath)
            : base(servicePath) {
        }

        /// <summary>
        /// There is no overload that returns the Boolean directly, so callers can only get this
        /// check through onSuccess. The parameter is sent under the name functiono, exactly as
        /// spelled.
        /// </summary>
        public void CheckViewCost(int functiono, WebServiceSucceedEventHandler<Boolean> onSuccess) {
            String methodName = "CheckViewCost";
            String[] parameterNames = new String[] { "functiono" };
            Object[] arguments = new Object[] { functiono };
            this.Invoke<Boolean>(methodName, new HashObject(parameterNames, arguments), onSuccess, null);
        }

        /// <summary>
        /// Subclasses in this document hide this method with identical copies. A change here
        /// therefore does not reach GetDataSource calls made through a subclass-typed reference.
        /// </summary>
        public void GetDataSource(IHashObject param, WebServiceSucceedEventHandler<IList> onSuccess) {
            String methodName = "GetDataSource";
            String[] parameterNames = new String[] { "param" };
            Object[] arguments = new Object[] { param };
            this.Invoke<IList>(methodName, new HashObject(parameterNames, arguments), onSuccess, null);
        }

        public IList GetDataSource(IHashObject param) {
            String methodName = "GetDataSource";
            String[] parameterNames = new String[] { "param" };
            Object[] arguments = new Object[] { param };
            return this.Invoke<IList>(methodName, new HashObject(parameterNames, arguments));
        }

        /// <summary>
        /// ord is sent as a boxed Int32. DeleteSonColAtype in AssReportQueryParentServiceProxy uses
        /// the same name and type, though that class does not inherit from this one.
        /// </summary>
        public void GetSonAtype(Int32 ord, WebServiceSucceedEventHandler<IList> onSuccess) {
            String methodName = "GetSonAtype";
            String[] parameterNames = new String[] { "ord" };
            Object[] arguments = new Object[] { ord };
            this.Invoke<IList>(methodName, new HashObject(parameterNames, arguments), onSuccess, null);
        }

        public IList GetSonAtype(Int32 ord) {
            String methodName = "GetSonAtype";
            String[] parameterNames = new String[] { "ord" };
            Object[] arguments = new Object[] { ord };
            return this.Invoke<IList>(methodName, new HashObject(parameterNames, arguments));
        }

        /// <summary>
        /// All three strings go out in the order typeid, table, mode, and the name and value arrays
        /// line up index by index. Reordering one array without the other would send a value under
        /// the wrong name.
        /// </summary>
        public void GetBasicFullName(string typeid, string table, string mode, WebServiceSucceedEventHandler<string> onSuccess) {
            String methodName = "GetBasicFullName";
            String[] parameterNames = new String[] { "typeid", "table", "mode" };
            Object[] arguments = new Object[] { typeid, table, mode };
            this.Invoke<string>(methodName, new HashObject(parameterNames, arguments), onSuccess, null);
        }

        public string GetBasicFullName(string typeid, string table, string mode) {
            String methodName = "GetBasicFullName";
            String[] parameterNames = new String[] { "typeid", "table", "mode" };
            Object[] arguments = new Object[] { typeid, table, mode };
            return this.Invoke<string>(methodName, new HashObject(parameterNames, arguments));
        }

    }

}
