using Carpa.Collections;
using Carpa.Net;

namespace IndustryTradeServer.SystemInfo.SubPage.Proxy
{
    /// <summary>
    /// 工资管理
    /// </summary>
	public class PayManageServiceProxy : PageServiceProxy
	{
		/// <summary>
		/// 工资管理
		/// </summary>
        public PayManageServiceProxy()
            : base("IndustryTradeServer/IndustryTradeServer.SystemInfo.SubPage.PayManageService.ajax")
			{}
	}
}
