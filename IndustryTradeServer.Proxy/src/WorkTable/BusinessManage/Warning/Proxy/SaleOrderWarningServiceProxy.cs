/*
 * Binds a BaseWarningParentServiceProxy to the SaleOrderWarningService endpoint and adds no calls
 * of its own.
 */
using Carpa.Net;

namespace IndustryTradeServer.WorkTable.BusinessManage.Warning.Proxy
{
	/// <summary>
	/// 预警填制 的摘要说明
	/// </summary>
	public class SaleOrderWarningServiceProxy : BaseWarningParentServiceProxy
	{
		public SaleOrderWarningServiceProxy()
			: base("IndustryTradeServer/IndustryTradeServer.WorkTable.BusinessManage.Warning.SaleOrderWarningService.ajax")
		{ }

	}
}
