using Carpa.Collections;
using Carpa.Net;
using CommonServer.Report;
using CommonServer.Report.Proxy;

namespace IndustryTradeServer.CAManage.Report.Proxy {
    /// <summary>
    /// 类ReAccountQueryPtypeServiceProxy是供开发人员使用来定义自己的自动化类.开发人员
    /// 可以编辑这个类来可以定制他自己的自动化类
    /// </summary>
    public class ReAccountQueryPtypeServiceProxy : DetailReportParentServiceProxy {
        /// <summary>
        /// 构造函数
        /// </summary>
        public ReAccountQueryPtypeServiceProxy()
            : base("IndustryTradeServer/IndustryTradeServer.CAManage.Report.ReAccountQueryPtypeService.ajax") {
        }
    }
}
