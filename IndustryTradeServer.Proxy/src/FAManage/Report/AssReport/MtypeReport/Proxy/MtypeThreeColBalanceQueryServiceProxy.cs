using Carpa.Collections;
using Carpa.Net;
using CommonServer.Report;
using IndustryTradeServer.FAManage.Report.AssReport.Proxy;

namespace IndustryTradeServer.FAManage.Report.AssReport.MtypeReport.Proxy {
    /// <summary>
    /// 类MtypeThreeColBalanceQueryServiceProxy是供开发人员使用来定义自己的自动化类.开发人员
    /// 可以编辑这个类来可以定制他自己的自动化类
    /// </summary>
    public class MtypeThreeColBalanceQueryServiceProxy : AssReportQueryParentServiceProxy {
        /// <summary>
        /// 构造函数
        /// </summary>
        public MtypeThreeColBalanceQueryServiceProxy()
            : base("IndustryTradeServer/IndustryTradeServer.FAManage.Report.AssReport.MtypeReport.MtypeThreeColBalanceQueryService.ajax") {
        }
    }
}
