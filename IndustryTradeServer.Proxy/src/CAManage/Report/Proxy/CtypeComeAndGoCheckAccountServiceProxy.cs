/*
 * Points DuiZhang and the other calls inherited from CSComeAndGoDetailBaseServiceProxy at the
 * CtypeComeAndGoCheckAccountService path, adding nothing.
 */
using Carpa.Net;
using Carpa.Collections;

namespace IndustryTradeServer.CAManage.Report.Proxy
{
    public class CtypeComeAndGoCheckAccountServiceProxy : CSComeAndGoDetailBaseServiceProxy
    {
		public CtypeComeAndGoCheckAccountServiceProxy() : base("IndustryTradeServer/IndustryTradeServer.CAManage.Report.CtypeComeAndGoCheckAccountService.ajax")
		{
		}
	}
}
