/*
 * Binds the purchase inspection statistics proxy to its .ajax path and otherwise inherits all
 * behaviour from BuyQualityInspectionGatherBaseServiceProxy.
 */
using Carpa.Net;
using Carpa.Collections;

namespace IndustryTradeServer.BuyManage.Report.Proxy {
	/// <summary>
	/// 采购报检单统计报表业务代理类
	/// </summary>
	public class BuyQualityInspectionGatherPServiceProxy : BuyQualityInspectionGatherBaseServiceProxy{
		public BuyQualityInspectionGatherPServiceProxy() : base ("IndustryTradeServer/IndustryTradeServer.BuyManage.Report.BuyQualityInspectionGatherPService.ajax") { }
	}
}
