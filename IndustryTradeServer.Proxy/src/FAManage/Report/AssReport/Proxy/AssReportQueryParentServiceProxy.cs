/*
 * Abstract base built on FinancialParentServiceProxy. Subclasses such as
 * MtypeThreeColBalanceQueryServiceProxy and VendorMutilColBalanceQueryServiceProxy pass their path
 * up through the constructor and inherit every operation here. Most operations come as a pair, a
 * handler overload and a returning overload that send the same request; DeleteSonColAtype has only
 * a handler form and returns no value. GetSonColAtype and GetCurrentPeriodSix send an empty
 * HashObject, and DoQuery repeats the inherited DoQuery of FinancialParentServiceProxy.
 */
using System;
using System.Collections;
using System.Collections.Generic;
using Carpa.Collections;
using Carpa.Net;
using CommonServer.Report;
using IndustryTradeServer.FAManage.Report.Proxy;

namespace IndustryTradeServer.FAManage.Report.AssReport.Proxy {
    /// <summary>
    /// 类AssReportQueryParentServiceProxy不是供开发人员使用来定义自己的自动化类.除非你完全知道你
    /// 在做什么,否则不要尝试去修改这个类.
    /// 
    /// 这个类是从它自己的WebService中自动产生出C#源代码.就象一个Web应用程序使用Web服务,Silver
    /// 系统会使用这个类来调用WebService,每个WebService都会自动产生出一个类似与这样的
    /// 远程代理(Remote Proxy)类
    /// </summary>
    /// <remarks>
    /// 如果还不理解什么是代理类请参阅.net FrameWrok SDK帮助
    /// </remarks>
    /// <seealso cref="FinancialParentServiceProxy" />
    public abstract class AssReportQueryParentServiceProxy : FinancialParentServiceProxy {
        /// <summary>
        /// 构造函数
        /// </summary>
        /// <param name="servicePath">加了"/"的AppDomain下的相对路径</param>
        protected AssReportQueryParentServiceProxy(String servicePath)
            : base(servicePath) {
        }

        /// <summary>
        /// Takes no parameters, so an empty HashObject is passed rather than null.
        /// </summary>
        public void GetSonColAtype(WebServiceSucceedEventHandler<IHashObject> onSuccess) {
            String methodName = "GetSonColAtype";
            this.Invoke<IHashObject>(methodName, new HashObject(), onSuccess, null);
        }

        public IHashObject GetSonColAtype() {
            String methodName = "GetSonColAtype";
            return this.Invoke<IHashObject>(methodName, new HashObject());
        }

        /// <summary>
        /// Uses the non-generic Invoke and handler, so the caller gets only the success
        /// notification and no value. There is no returning overload for this operation.
        /// </summary>
        public void DeleteSonColAtype(int ord, WebServiceSucceedEventHandler onSuccess) {
            String methodName = "DeleteSonColAtype";
            String[] parameterNames = new String[] { "ord" };
            Object[] arguments = new Object[] { ord };
            this.Invoke(methodName, new HashObject(parameterNames, arguments), onSuccess, null);
        }

        /// <summary>
        /// Redeclares FinancialParentServiceProxy.DoQuery with the same signature and body, hiding
        /// it. Both send DoQuery with one param argument, so a base-typed reference reaches the
        /// service the same way.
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
        /// DoQuery2 takes the same param hash as DoQuery but yields one IHashObject instead of an
        /// IList, so the two cannot share a result handler.
        /// </summary>
        public void DoQuery2(IHashObject param, WebServiceSucceedEventHandler<IHashObject> onSuccess) {
            String methodName = "DoQuery2";
            String[] parameterNames = new String[] { "param" };
            Object[] arguments = new Object[] { param };
            this.Invoke<IHashObject>(methodName, new HashObject(parameterNames, arguments), onSuccess, null);
        }

        public IHashObject DoQuery2(IHashObject param) {
            String methodName = "DoQuery2";
            String[] parameterNames = new String[] { "param" };
            Object[] arguments = new Object[] { param };
            return this.Invoke<IHashObject>(methodName, new HashObject(parameterNames, arguments));
        }

        /// <summary>
        /// start and end are sent as two named ints. This code does not check their order, so a
        /// start greater than end reaches the service as given.
        /// </summary>
        public void GetStartDateAndEndDate(int start, int end, WebServiceSucceedEventHandler<IHashObject> onSuccess) {
            String methodName = "GetStartDateAndEndDate";
            String[] parameterNames = new String[] { "start", "end" };
            Object[] arguments = new Object[] { start, end };
            this.Invoke<IHashObject>(methodName, new HashObject(parameterNames, arguments), onSuccess, null);
        }

        public IHashObject GetStartDateAndEndDate(int start, int end) {
            String methodName = "GetStartDateAndEndDate";
            String[] parameterNames = new String[] { "start", "end" };
            Object[] arguments = new Object[] { start, end };
            return this.Invoke<IHashObject>(methodName, new HashObject(parameterNames, arguments));
        }

        /// <summary>
        /// Sends an empty HashObject and delivers an int. No parameter chooses which period is
        /// meant, so the service alone decides the value.
        /// </summary>
        public void GetCurrentPeriodSix(WebServiceSucceedEventHandler<int> onSuccess) {
            String methodName = "GetCurrentPeriodSix";
            this.Invoke<int>(methodName, new HashObject(), onSuccess, null);
        }

        /// <summary>
        /// Returns the int directly, sending the same empty request as the handler overload above.
        /// </summary>
        public int GetCurrentPeriodSix() {
            String methodName = "GetCurrentPeriodSix";
            return this.Invoke<int>(methodName, new HashObject());
        }

        /// <summary>
        /// The atypeId string is forwarded as is; the proxy does no trimming or null check.
        /// </summary>
        public void GetMtypeID(string atypeId, WebServiceSucceedEventHandler<string> onSuccess) {
            String methodName = "GetMtypeID";
            String[] parameterNames = new String[] { "atypeId" };
            Object[] arguments = new Object[] { atypeId };
            this.Invoke<string>(methodName, new HashObject(parameterNames, arguments), onSuccess, null);
        }

        public string GetMtypeID(string atypeId) {
            String methodName = "GetMtypeID";
            String[] parameterNames = new String[] { "atypeId" };
            Object[] arguments = new Object[] { atypeId };
            return this.Invoke<string>(methodName, new HashObject(parameterNames, arguments));
        }

        /// <summary>
        /// HasVendorOrCustomerRights, HasDepartmentRights and CheckAtypeExists share one shape: a
        /// single string in and a bool out. Only the operation name and parameter name differ, so
        /// copying one to add another means changing both strings.
        /// </summary>
        public void HasVendorOrCustomerRights(string typeId, WebServiceSucceedEventHandler<bool> onSuccess) {
            String methodName = "HasVendorOrCustomerRights";
            String[] parameterNames = new String[] { "typeId" };
            Object[] arguments = new Object[] { typeId };
            this.Invoke<bool>(methodName, new HashObject(parameterNames, arguments), onSuccess, null);
        }

        public bool HasVendorOrCustomerRights(string typeId) {
            String methodName = "HasVendorOrCustomerRights";
            String[] parameterNames = new String[] { "typeId" };
            Object[] arguments = new Object[] { typeId };
            return this.Invoke<bool>(methodName, new HashObject(parameterNames, arguments));
        }

        /// <summary>
        /// This name differs from DepartmentHasRights, which is inherited from
        /// FinancialParentServiceProxy. Both exist on this class and send different operation names
        /// with the same typeId argument.
        /// </summary>
        public void HasDepartmentRights(string typeId, WebServiceSucceedEventHandler<bool> onSuccess) {
            String methodName = "HasDepartmentRights";
            String[] parameterNames = new String[] { "typeId" };
            Object[] arguments = new Object[] { typeId };
            this.Invoke<bool>(methodName, new HashObject(parameterNames, arguments), onSuccess, null);
        }

        public bool HasDepartmentRights(string typeId) {
            String methodName = "HasDepartmentRights";
            String[] parameterNames = new String[] { "typeId" };
            Object[] arguments = new Object[] { typeId };
            return this.Invoke<bool>(methodName, new HashObject(parameterNames, arguments));
        }

        /// <summary>
        /// Takes the caller's XML text as a plain string argument named xml and returns an
        /// IHashObject rather than a bool. The proxy neither parses nor validates the string.
        /// </summary>
        public void HasBatchRights(string xml, WebServiceSucceedEventHandler<IHashObject> onSuccess) {
            String methodName = "HasBatchRights";
            String[] parameterNames = new String[] { "xml" };
            Object[] arguments = new Object[] { xml };
            this.Invoke<IHashObject>(methodName, new HashObject(parameterNames, arguments), onSuccess, null);
        }

        public IHashObject HasBatchRights(string xml) {
            String methodName = "HasBatchRights";
            String[] parameterNames = new String[] { "xml" };
            Object[] arguments = new Object[] { xml };
            return this.Invoke<IHashObject>(methodName, new HashObject(parameterNames, arguments));
        }

        public void CheckAtypeExists(string atypeId, WebServiceSucceedEventHandler<bool> onSuccess) {
            String methodName = "CheckAtypeExists";
            String[] parameterNames = new String[] { "atypeId" };
            Object[] arguments = new Object[] { atypeId };
            this.Invoke<bool>(methodName, new HashObject(parameterNames, arguments), onSuccess, null);
        }

        /// <summary>
        /// Returns the bool directly from Invoke; the handler overload above sends the same atypeId
        /// request.
        /// </summary>
        public bool CheckAtypeExists(string atypeId) {
            String methodName = "CheckAtypeExists";
            String[] parameterNames = new String[] { "atypeId" };
            Object[] arguments = new Object[] { atypeId };
            return this.Invoke<bool>(methodName, new HashObject(parameterNames, arguments));
        }

        /// <summary>
        /// GetForeign takes the same kind of param hash as DoQuery and returns an IList.
        /// </summary>
        public void GetForeign(IHashObject param, WebServiceSucceedEventHandler<IList> onSuccess) {
            String methodName = "GetForeign";
            String[] parameterNames = new String[] { "param" };
            Object[] arguments = new Object[] { param };
            this.Invoke<IList>(methodName, new HashObject(parameterNames, arguments), onSuccess, null);
        }

        public IList GetForeign(IHashObject param) {
            String methodName = "GetForeign";
            String[] parameterNames = new String[] { "param" };
            Object[] arguments = new Object[] { param };
            return this.Invoke<IList>(methodName, new HashObject(parameterNames, arguments));
        }

    }

}
