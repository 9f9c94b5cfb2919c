using Carpa.Collections;
using Carpa.Net;
using CommonServer.Report.Proxy;

namespace IndustryTradeServer.SaleManage.Report.Proxy
{
	/// <summary>
	/// 销售发票状态类
	/// </summary>
	public class InvoiceSaleDetailServiceProxy : DetailReportParentServiceProxy
	{
		/// <summary>
		/// 销售发票状态类
        /// </summary>
        public InvoiceSaleDetailServiceProxy()
            : base("IndustryTradeServer/IndustryTradeServer.SaleManage.Report.InvoiceSaleDetailService.ajax")
			{}
	}
}
