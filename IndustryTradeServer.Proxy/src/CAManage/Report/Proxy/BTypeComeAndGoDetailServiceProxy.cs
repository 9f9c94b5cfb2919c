/*
 * Binds CSComeAndGoDetailBaseServiceProxy to the partner come-and-go detail service address and
 * adds no members beyond the constructor.
 */
using System.Windows;
using System.Windows.Browser;
using Carpa.Net;

namespace IndustryTradeServer.CAManage.Report.Proxy
{
    public class BTypeComeAndGoDetailServiceProxy : CSComeAndGoDetailBaseServiceProxy
    {
        public BTypeComeAndGoDetailServiceProxy()
            : base( "IndustryTradeServer/IndustryTradeServer.CAManage.Report.BTypeComeAndGoDetailService.ajax" )
        {}
	}
}
