/*
 * Client proxy for one report service built on AssReportParentServiceProxy. The constructor fixes
 * the .ajax path, and the class redeclares both GetDataSource overloads.
 */
using System;
using System.Collections;
using System.Collections.Generic;
using Carpa.Collections;
using Carpa.Net;
using CommonServer.Report;
using System.Collections.Generic;
using IndustryTradeServer.FAManage.Report.AssReport.Proxy;

namespace IndustryTradeServer.FAManage.Report.AssReport.MtypeReport.Proxy {
    /// <summary>
    /// 类AtypeMtypeDetailServiceProxy是供开发人员使用来定义自己的自动化类.开发人员
    /// 可以编辑这个类来可以定制他自己的自动化类
    /// </summary>
    public class AtypeMtypeDetailServiceProxy : AssReportParentServiceProxy {
        /// <summary>
        /// 构造函数
        /// </summary>
        public AtypeMtypeDetailServiceProxy()
            : base("IndustryTradeServer/IndustryTradeServer.FAManage.Report.AssReport.MtypeReport.AtypeMtypeDetailService.ajax") {
        }

        /// <summary>
        /// Has the same signature and body as the inherited GetDataSource, so it hides the base
        /// method. Calls through an AssReportParentServiceProxy reference run the base copy
        /// instead, which sends the identical request, so either path reaches the service the same
        /// way.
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
    }
}
