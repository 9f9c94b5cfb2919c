/*
 * Client proxy for one report service on AssReportParentServiceProxy. The constructor fixes the
 * .ajax path, and the class redeclares both GetDataSource overloads.
 */
using System;
using System.Collections;
using System.Collections.Generic;
using Carpa.Collections;
using Carpa.Net;
using CommonServer.Report;
using System.Collections.Generic;
using IndustryTradeServer.FAManage.Report.AssReport.Proxy;
using IndustryTradeServer.FAManage.Common.Proxy;

namespace IndustryTradeServer.FAManage.Report.AssReport.VendorReport.Proxy
{
    /// <summary>
    /// 类AtypeVendorBalanceServiceProxy是供开发人员使用来定义自己的自动化类.开发人员
    /// 可以编辑这个类来可以定制他自己的自动化类
    /// </summary>
    public class AtypeVendorBalanceServiceProxy : AssReportParentServiceProxy {
        /// <summary>
        /// 构造函数
        /// </summary>
        public AtypeVendorBalanceServiceProxy()
            : base("IndustryTradeServer/IndustryTradeServer.FAManage.Report.AssReport.VendorReport.AtypeVendorBalanceService.ajax") {
        }

        /// <summary>
        /// Identical to the inherited GetDataSource, so it hides the base copy. A call made through
        /// an AssReportParentServiceProxy variable runs the base version, which sends the same
        /// request.
        /// </summary>
        public void GetDataSource(IHashObject param, WebServiceSucceedEventHandler<IList> onSuccess) {
            String methodName = "GetDataSource";
            String[] parameterNames = new String[] { "param" };
            Object[] arguments = new Object[] { param };
            this.Invoke<IList>(methodName, new HashObject(parameterNames, arguments), onSuccess, null);
        }

        /// <summary>
        /// This is the returning form of the same call: the IList comes straight back from Invoke.
        /// </summary>
        public IList GetDataSource(IHashObject param) {
            String methodName = "GetDataSource";
            String[] parameterNames = new String[] { "param" };
            Object[] arguments = new Object[] { param };
            return this.Invoke<IList>(methodName, new HashObject(parameterNames, arguments));
        }
    }
}
