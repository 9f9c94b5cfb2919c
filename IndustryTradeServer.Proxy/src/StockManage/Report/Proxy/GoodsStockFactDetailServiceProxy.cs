using Carpa.Net;
using CommonServer.Report.Proxy;
using Carpa.Collections;

namespace IndustryTradeServer.StockManage.Report.Proxy
{
	/// <summary>
	///  库存明细实时查询 
	/// </summary>
    public class GoodsStockFactDetailServiceProxy : DetailReportParentServiceProxy
	{
		/// <summary>
		/// 构造函数
		/// </summary>
		public GoodsStockFactDetailServiceProxy()
            : base("IndustryTradeServer/IndustryTradeServer.StockManage.Report.GoodsStockFactDetailService.ajax")
		{ }
	}
}
