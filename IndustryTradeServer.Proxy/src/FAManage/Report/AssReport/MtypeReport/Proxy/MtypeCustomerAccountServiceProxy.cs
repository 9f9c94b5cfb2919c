/*
 * Binds MtypeAccountParentServiceProxy to the customer account service address and adds nothing
 * beyond the constructor.
 */
using System.Windows;
using System.Windows.Browser;
using Carpa.Net;

namespace IndustryTradeServer.FAManage.Report.AssReport.MtypeReport.Proxy
{
    public class MtypeCustomerAccountServiceProxy : MtypeAccountParentServiceProxy
    {
        public MtypeCustomerAccountServiceProxy()
            : base( "IndustryTradeServer/IndustryTradeServer.FAManage.Report.AssReport.MtypeReport.MtypeCustomerAccountService.ajax" )
        {}
	}
}
