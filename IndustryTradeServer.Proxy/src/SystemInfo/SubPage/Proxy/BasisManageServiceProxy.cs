using Carpa.Net;

namespace IndustryTradeServer.SystemInfo.SubPage.Proxy
{
	/// <summary>
	/// 分公司调用基础资料
	/// </summary>
	public class BasisManageServiceProxy : PageServiceProxy
	{ 
		/// <summary>
		/// Adds no methods; calls go to this service path.
		/// </summary>
		public BasisManageServiceProxy()
			: base("IndustryTradeServer/IndustryTradeServer.SystemInfo.SubPage.BasisManageService.ajax")
		{ }
	}
}
