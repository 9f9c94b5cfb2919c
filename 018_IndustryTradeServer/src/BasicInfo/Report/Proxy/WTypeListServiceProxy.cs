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
using IndustryTradeServer.CAManage.Report.Domain.Model.Services;
using IndustryTradeServer.CAManage.Report.Domain.Model.Entities;
using Carpa.Data;
using Carpa.Types.Calculte;
using Carpa.Services;
using Carpa.Data.Entity;
using Carpa.Data.Schema;
using CommonServer.Report.Proxy;
using IndustryTradeServer.BasicInfo.Domain.Model.Services;
using IndustryTradeServer.BasicInfo.Report.Domain.Model.Services;
using IndustryTradeServer.BasicInfo.Report.Domain.Model.Entities;
using CommonServer.Report.Domain.Model.Entities;
using Carpa.Utility;
using CommonServer.Report.Domain.Model.Context;
using CommonServer.Report.Domain.Model.Services;

namespace IndustryTradeServer.BasicInfo.Report.Proxy {
    /// <summary>
    /// 类WTypeListServiceProxy是供开发人员使用来定义自己的自动化类.开发人员
    /// 可以编辑这个类来可以定制他自己的自动化类
    /// </summary>
    public class WTypeListServiceProxy : BaseListServiceProxy {
        /// <summary>
        /// 构造函数
        /// </summary>
        public WTypeListServiceProxy()
            : base("IndustryTradeServer/IndustryTradeServer.BasicInfo.Report.WTypeListService.ajax") {
        }
    }
}
