/*
 * Abstract base on PageServiceProxy; subclasses such as AssReportQueryParentServiceProxy supply
 * the service path through the constructor. Each remote operation here comes as a pair. One
 * overload passes the result to a WebServiceSucceedEventHandler and returns nothing; the other
 * returns it straight from Invoke. Both send the same operation name and named arguments.
 * GetPeriod sends an empty HashObject, and the rest forward their arguments unchanged with no
 * checks in the proxy.
 */
using System;
using System.Collections;
using System.Collections.Generic;
using Carpa.Collections;
using Carpa.Net;
using CommonServer.Report;

namespace IndustryTradeServer.FAManage.Report.Proxy {
    /// <summary>
    /// 类FinancialParentServiceProxy不是供开发人员使用来定义自己的自动化类.除非你完全知道你
    /// 在做什么,否则不要尝试去修改这个类.
    /// 
    /// 这个类是从它自己的WebService中自动产生出C#源代码.就象一个Web应用程序使用Web服务,Silver
    /// 系统会使用这个类来调用WebService,每个WebService都会自动产生出一个类似与这样的
    /// 远程代理(Remote Proxy)类
    /// </summary>
    /// <remarks>
    /// 如果还不理解什么是代理类请参阅.net FrameWrok SDK帮助
    /// </remarks>
    /// <seealso cref="PageServiceProxy" />
    public abstract class FinancialParentServiceProxy : PageServiceProxy {
        /// <summary>
        /// 构造函数
        /// </summary>
        /// <param name="servicePath">加了"/"的AppDomain下的相对路径</param>
        protected FinancialParentServiceProxy(String servicePath)
            : base(servicePath) {
        }

        /// <summary>
        /// Period and ret are both ints sent under exactly those names. The handler receives a
        /// string, not a date value, so any parsing happens in the caller.
        /// </summary>
        public void GetPeriodDate(int Period, int ret, WebServiceSucceedEventHandler<string> onSuccess) {
            String methodName = "GetPeriodDate";
            String[] parameterNames = new String[] { "Period", "ret" };
            Object[] arguments = new Object[] { Period, ret };
            this.Invoke<string>(methodName, new HashObject(parameterNames, arguments), onSuccess, null);
        }

        /// <summary>
        /// This overload is declared with String and the handler form with string. These are the
        /// same type, so the pair still matches.
        /// </summary>
        public String GetPeriodDate(int Period, int ret) {
            String methodName = "GetPeriodDate";
            String[] parameterNames = new String[] { "Period", "ret" };
            Object[] arguments = new Object[] { Period, ret };
            return this.Invoke<string>(methodName, new HashObject(parameterNames, arguments));
        }

        /// <summary>
        /// Takes no arguments; the int result is chosen by the service and delivered through
        /// onSuccess.
        /// </summary>
        public void GetPeriod(WebServiceSucceedEventHandler<int> onSuccess) {
            String methodName = "GetPeriod";
            this.Invoke<int>(methodName, new HashObject(), onSuccess, null);
        }

        public int GetPeriod() {
            String methodName = "GetPeriod";
            return this.Invoke<int>(methodName, new HashObject());
        }

        /// <summary>
        /// AssReportQueryParentServiceProxy.DoQuery sends the same request and hides this method in
        /// that subclass. A change here only takes effect for calls made through a
        /// FinancialParentServiceProxy reference or through subclasses that do not redeclare it.
        /// </summary>
        public void DoQuery(IHashObject param, WebServiceSucceedEventHandler<IList> onSuccess) {
            String methodName = "DoQuery";
            String[] parameterNames = new String[] { "param" };
            Object[] arguments = new Object[] { param };
            this.Invoke<IList>(methodName, new HashObject(parameterNames, arguments), onSuccess, null);
        }

        public IList DoQuery(IHashObject param) {
            String methodName = "DoQuery";
            String[] parameterNames = new String[] { "param" };
            Object[] arguments = new Object[] { param };
            return this.Invoke<IList>(methodName, new HashObject(parameterNames, arguments));
        }

        /// <summary>
        /// as_FiltStr and ab_Class are sent under exactly those names, and the bool is boxed into
        /// the object array alongside the string.
        /// </summary>
        public void GetOneAtype(string as_FiltStr, bool ab_Class, WebServiceSucceedEventHandler<IList> onSuccess) {
            String methodName = "GetOneAtype";
            String[] parameterNames = new String[] { "as_FiltStr", "ab_Class" };
            Object[] arguments = new Object[] { as_FiltStr, ab_Class };
            this.Invoke<IList>(methodName, new HashObject(parameterNames, arguments), onSuccess, null);
        }

        public IList GetOneAtype(string as_FiltStr, bool ab_Class) {
            String methodName = "GetOneAtype";
            String[] parameterNames = new String[] { "as_FiltStr", "ab_Class" };
            Object[] arguments = new Object[] { as_FiltStr, ab_Class };
            return this.Invoke<IList>(methodName, new HashObject(parameterNames, arguments));
        }

        /// <summary>
        /// ATypeHasRights, BTypeHasRights and DepartmentHasRights share one shape: a single typeId
        /// string in and a bool out. They differ only in the operation name string.
        /// </summary>
        public void ATypeHasRights(string typeId, WebServiceSucceedEventHandler<bool> onSuccess) {
            String methodName = "ATypeHasRights";
            String[] parameterNames = new String[] { "typeId" };
            Object[] arguments = new Object[] { typeId };
            this.Invoke<bool>(methodName, new HashObject(parameterNames, arguments), onSuccess, null);
        }

        public bool ATypeHasRights(string typeId) {
            String methodName = "ATypeHasRights";
            String[] parameterNames = new String[] { "typeId" };
            Object[] arguments = new Object[] { typeId };
            return this.Invoke<bool>(methodName, new HashObject(parameterNames, arguments));
        }

        /// <summary>
        /// Uses the same typeId parameter name as ATypeHasRights; only the operation name changes.
        /// A mistyped name here would target a different operation.
        /// </summary>
        public void BTypeHasRights(string typeId, WebServiceSucceedEventHandler<bool> onSuccess) {
            String methodName = "BTypeHasRights";
            String[] parameterNames = new String[] { "typeId" };
            Object[] arguments = new Object[] { typeId };
            this.Invoke<bool>(methodName, new HashObject(parameterNames, arguments), onSuccess, null);
        }

        public bool BTypeHasRights(string typeId) {
            String methodName = "BTypeHasRights";
            String[] parameterNames = new String[] { "typeId" };
            Object[] arguments = new Object[] { typeId };
            return this.Invoke<bool>(methodName, new HashObject(parameterNames, arguments));
        }

        /// <summary>
        /// This is not the same operation as HasDepartmentRights in
        /// AssReportQueryParentServiceProxy. The two names are sent separately, and both are
        /// available on that subclass.
        /// </summary>
        public void DepartmentHasRights(string typeId, WebServiceSucceedEventHandler<bool> onSuccess) {
            String methodName = "DepartmentHasRights";
            String[] parameterNames = new String[] { "typeId" };
            Object[] arguments = new Object[] { typeId };
            this.Invoke<bool>(methodName, new HashObject(parameterNames, arguments), onSuccess, null);
        }

        /// <summary>
        /// Returns the bool straight from Invoke.
        /// </summary>
        public bool DepartmentHasRights(string typeId) {
            String methodName = "DepartmentHasRights";
            String[] parameterNames = new String[] { "typeId" };
            Object[] arguments = new Object[] { typeId };
            return this.Invoke<bool>(methodName, new HashObject(parameterNames, arguments));
        }

    }

}
