// ------------------------------------------------------------------
//
// 类名：AtypeEmployeeBalanceQueryServiceProxy
//
// 说明：
//	总账双栏信息职员余额表查询条件
//
// ------------------------------------------------------------------
namespace IndustryTradeServer.FAManage.Report.AssReport.EmployeeReport.Proxy
{
    using Carpa.Net;
    using IndustryTradeServer.FAManage.Report.AssReport.Proxy;
    
    /// <summary>
    /// 总账双栏信息职员余额表查询条件
    /// @design-module-keywords
    ///	@{
    ///		@keyword Rpt6CustomerAccounting
    ///		@keyword Atype
    ///		@keywords[interface] IndustryTradeServer.FAManage.Report.AssReport.EmployeeReport.AtypeEmployeeBalanceQueryService
    ///	@}
    /// </summary>
    public class AtypeEmployeeBalanceQueryServiceProxy : AssReportQueryParentServiceProxy
    {
        /// <summary>
        /// Adds no methods of its own. It passes the AtypeEmployeeBalanceQueryService path to
        /// AssReportQueryParentServiceProxy and relies on the operations that parent declares. The
        /// path string is the only value this class contributes.
        /// </summary>
        public AtypeEmployeeBalanceQueryServiceProxy() : 
                base("IndustryTradeServer/IndustryTradeServer.FAManage.Report.AssReport.EmployeeReport.AtypeEmployeeBalanceQueryService.ajax")
        {
        }
    }
}
