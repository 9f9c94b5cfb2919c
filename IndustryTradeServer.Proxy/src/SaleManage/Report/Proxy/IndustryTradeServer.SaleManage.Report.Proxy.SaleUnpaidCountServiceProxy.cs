using Carpa.Collections;
using Carpa.Net;
using CommonServer.Report.Proxy;

namespace IndustryTradeServer.SaleManage.Report.Proxy
{
	/// <summary>
	/// 销售欠款统计报表
	/// </summary>
	public class SaleUnpaidCountServiceProxy : DetailReportParentServiceProxy
	{
		/// <summary>
		/// 销售欠款统计报表
        /// </summary>
        public SaleUnpaidCountServiceProxy()
            : base("IndustryTradeServer/IndustryTradeServer.SaleManage.Report.SaleUnpaidCountService.ajax")
			{}
	}
}
