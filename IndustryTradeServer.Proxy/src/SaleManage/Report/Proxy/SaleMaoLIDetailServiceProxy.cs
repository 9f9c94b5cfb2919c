/*
 * Binds a DetailReportParentServiceProxy to the SaleMaoLIDetailService report endpoint and adds no
 * calls of its own.
 */
using Carpa.Collections;
using Carpa.Net;
using CommonServer.Report.Proxy;

namespace IndustryTradeServer.SaleManage.Report.Proxy
{
	/// <summary>
	/// 销售毛利明细 
	/// </summary>
	public class SaleMaoLIDetailServiceProxy : DetailReportParentServiceProxy
	{
		public SaleMaoLIDetailServiceProxy()
			: base("IndustryTradeServer/IndustryTradeServer.SaleManage.Report.SaleMaoLIDetailService.ajax")
		{ }
		
	}
}
