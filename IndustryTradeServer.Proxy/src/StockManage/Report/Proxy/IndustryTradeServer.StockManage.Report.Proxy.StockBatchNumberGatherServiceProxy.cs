using Carpa.Collections;
using Carpa.Net;
using CommonServer.Report.Proxy;

namespace IndustryTradeServer.StockManage.Report.Proxy
{
	/// <summary>
	/// 库存批号汇总状态类
	/// </summary>
	public class StockBatchNumberGatherServiceProxy : GatherReportParentServiceProxy
	{
		/// <summary>
		/// 库存批号汇总状态类
        /// </summary>
        public StockBatchNumberGatherServiceProxy()
            : base("IndustryTradeServer/IndustryTradeServer.StockManage.Report.StockBatchNumberGatherService.ajax")
			{}
	}
}
