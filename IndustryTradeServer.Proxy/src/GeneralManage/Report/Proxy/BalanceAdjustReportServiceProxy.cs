/*
 * Binds the receipt and payment adjustment report proxy to its .ajax path; every operation comes
 * from RPBaseReportServiceProxy.
 */
using Carpa.Net;


namespace IndustryTradeServer.GeneralManage.Report.Proxy
{
    /// <summary>
    /// 收付款调整表代理类
    /// </summary>
    public class BalanceAdjustReportServiceProxy : RPBaseReportServiceProxy
    {
        public BalanceAdjustReportServiceProxy()
			: base("IndustryTradeServer/IndustryTradeServer.GeneralManage.Report.BalanceAdjustReportService.ajax")
        {
        }
    }
}
