/*
 * Binds a detail-report proxy to the EmployeeBorrowMoneyDetailService endpoint; the constructor's
 * path is the class's only content.
 */
using CommonServer.Report.Proxy;


namespace IndustryTradeServer.CAManage.Report.Proxy {

    public class EmployeeBorrowMoneyDetailServiceProxy : DetailReportParentServiceProxy {
        public EmployeeBorrowMoneyDetailServiceProxy() : base("IndustryTradeServer/IndustryTradeServer.CAManage.Report.EmployeeBorrowMoneyDetailService.ajax") { }
    }
}
