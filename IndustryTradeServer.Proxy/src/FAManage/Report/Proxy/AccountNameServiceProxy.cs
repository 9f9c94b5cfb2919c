/*
 * Binds a plain PageServiceProxy to the account name service address and declares no calls of its
 * own.
 */
using System.Windows;
using System.Windows.Browser;
using Carpa.Net;

namespace IndustryTradeServer.FAManage.Report.Proxy
{
    public class AccountNameServiceProxy : PageServiceProxy
    {
        public AccountNameServiceProxy()
            : base( "IndustryTradeServer/IndustryTradeServer.FAManage.Report.AccountNameService.ajax" )
        {}
	}
}
