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
using IndustryTradeServer.FAManage.Report.AssReport.Proxy;
using Carpa.Utility;
using IndustryTradeServer.FAManage.AssTypeManage.Domain.Model.Entities;
using IndustryTradeServer.FAManage.Report.AssReport.Domain.Model.Entities;

namespace IndustryTradeServer.FAManage.Report.AssReport.VendorReport.Proxy {
    /// <summary>
    /// 类VendorMutilColBalanceQueryServiceProxy是供开发人员使用来定义自己的自动化类.开发人员
    /// 可以编辑这个类来可以定制他自己的自动化类
    /// </summary>
    public class VendorMutilColBalanceQueryServiceProxy : AssReportQueryParentServiceProxy {
        /// <summary>
        /// 构造函数
        /// </summary>
        public VendorMutilColBalanceQueryServiceProxy()
            : base("IndustryTradeServer/IndustryTradeServer.FAManage.Report.AssReport.VendorReport.VendorMutilColBalanceQueryService.ajax") {
        }
    }
}
