/*
 * Binds a gather-report proxy to the EmployeeBorrowMoneyGatherService endpoint; the constructor's
 * path is the class's only content.
 */
using CommonServer.Report.Proxy;

namespace IndustryTradeServer.CAManage.Report.Proxy
{
    public class EmployeeBorrowMoneyGatherServiceProxy : GatherReportParentServiceProxy
    {
        public EmployeeBorrowMoneyGatherServiceProxy() : base("IndustryTradeServer/IndustryTradeServer.CAManage.Report.EmployeeBorrowMoneyGatherService.ajax") { }
	}
}
