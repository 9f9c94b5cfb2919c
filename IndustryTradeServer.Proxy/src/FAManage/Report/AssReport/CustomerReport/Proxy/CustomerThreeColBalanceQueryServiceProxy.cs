/*
 * Binds AssReportQueryParentServiceProxy to the customer three-column balance query service
 * address, with no further members.
 */
using System.Windows;
using System.Windows.Browser;
using IndustryTradeServer.FAManage.Report.AssReport.Proxy;
using Carpa.Net;

namespace IndustryTradeServer.FAManage.Report.AssReport.CustomerReport.Proxy
{
    public class CustomerThreeColBalanceQueryServiceProxy : AssReportQueryParentServiceProxy
    {
        public CustomerThreeColBalanceQueryServiceProxy()
            : base( "IndustryTradeServer/IndustryTradeServer.FAManage.Report.AssReport.CustomerReport.CustomerThreeColBalanceQueryService.ajax" )
        {}
	}
}
