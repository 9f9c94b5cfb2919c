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
using IndustryTradeServer.BuyManage.Report.Domain.Model.Entities;
using Carpa.Data;
using Carpa.Types.Calculte;
using IndustryTradeServer.BuyManage.Report.Domain.Model.Services;
using Carpa.Services;
using Carpa.Data.Entity;
using Carpa.Data.Schema;
using CommonServer.Report.Proxy;
using CommonServer.Report.Domain.Model.Entities;
using Carpa.Utility;
using CommonServer.Report.Domain.Model.Context;
using CommonServer.Report.Domain.Model.Services;
using CommonServer.Report.Domain.Model.Entities.Tables;
using CommonServer.Report.Domain.Model.Entities.Tables.Keys;

namespace IndustryTradeServer.BuyManage.Report.Proxy {
    /// <summary>
    /// 类StockExpensesDetailServiceProxy是供开发人员使用来定义自己的自动化类.开发人员
    /// 可以编辑这个类来可以定制他自己的自动化类
    /// </summary>
    public class StockExpensesDetailServiceProxy : DetailReportParentServiceProxy {
        /// <summary>
        /// 构造函数
        /// </summary>
        public StockExpensesDetailServiceProxy()
            : base("IndustryTradeServer/IndustryTradeServer.BuyManage.Report.StockExpensesDetailService.ajax") {
        }
    }
}
