/*
 * Points the inherited gather report proxy at the account year analysis service path, adding no
 * calls of its own.
 */
namespace IndustryTradeServer.CAManage.Report.Proxy
{
    using CommonServer.Report.Proxy;

    public class AccountYearAnalysisServiceProxy : GatherReportParentServiceProxy
    {
        public AccountYearAnalysisServiceProxy() : base("IndustryTradeServer/IndustryTradeServer.CAManage.Report.AccountYearAnalysisService.ajax")
        {
        }
    }
}
