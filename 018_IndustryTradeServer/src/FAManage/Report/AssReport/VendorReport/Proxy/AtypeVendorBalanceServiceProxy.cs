using System;
using System.Collections;
using System.Collections.Generic;
using System.ServiceModel;
using System.ServiceModel.DomainServices.Client;
using System.ServiceModel.DomainServices.Client.ApplicationServices;
using System.ServiceModel.DomainServices.Client.Web;
using System.ServiceModel.DomainServices.Hosting;
using System.ServiceModel.DomainServices.Server;
using System.ServiceModel.Web.Carpa;
using Carpa.Collections;
using Carpa.Entities;
using Carpa.Entities.Basic;
using Carpa.Entities.Expand;
using Carpa.Entities.Reports.Tables;
using Carpa.Net;
using Silver;
using CommonServer.BasicInfo;
using CommonServer.FinancialManagement;
using CommonServer.Report;
using Carpa.Entities.Basic.Enums;
using System.Collections.Generic;
using IndustryTradeServer.CAManage.Report.Domain.Model.Services;
using IndustryTradeServer.CAManage.Report.Domain.Model.Entities;
using Carpa.Data;
using Carpa.Types.Calculte;
using Carpa.Services;
using Carpa.Data.Entity;
using Carpa.Data.Schema;
using IndustryTradeServer.FAManage.Report.AssReport.Proxy;
using Carpa.Utility;
using IndustryTradeServer.FAManage.Common.Proxy;
using CommonServer.Report.Domain.Model.Entities;
using CommonServer.Report.Domain.Model.Context;
using CommonServer.Report.Domain.Model.Services;
using IndustryTradeServer.FAManage.AssTypeManage.Domain.Model.Entities;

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
        /// This redeclares the inherited GetDataSource without override. It sends the same method
        /// name to this class's own service path.
        /// </summary>
        public void GetDataSource(IHashObject param, WebServiceSucceedEventHandler<IList> onSuccess) {
            String methodName = "GetDataSource";
            String[] parameterNames = new String[] { "param" };
            Object[] arguments = new Object[] { param };
            this.Invoke<IList>(methodName, new HashObject(parameterNames, arguments), onSuccess, null);
        }

        /// <summary>
        /// This is the blocking form. A call made through an AssReportParentServiceProxy reference
        /// runs the base version instead, though it goes to the same service path.
        /// </summary>
        public IList GetDataSource(IHashObject param) {
            String methodName = "GetDataSource";
            String[] parameterNames = new String[] { "param" };
            Object[] arguments = new Object[] { param };
            return this.Invoke<IList>(methodName, new HashObject(parameterNames, arguments));
        }
    }
}
