using Carpa.Collections;
using Carpa.Net;
using CommonServer.Report;
using CommonServer.Report.Proxy;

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
