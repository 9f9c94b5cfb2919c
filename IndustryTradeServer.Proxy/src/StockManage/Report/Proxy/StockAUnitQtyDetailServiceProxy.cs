using Carpa.Collections;
using Carpa.Net;
using CommonServer.Report.Proxy;

namespace IndustryTradeServer.StockManage.Report.Proxy
{
	/// <summary>
	/// 辅助商品库存明细查询 
	/// </summary>
    public class StockAUnitQtyDetailServiceProxy : StockDetailBaseServiceProxy
	{
		/// <summary>
		/// 构造
		/// </summary>
		public StockAUnitQtyDetailServiceProxy()
			: base("IndustryTradeServer/IndustryTradeServer.StockManage.Report.StockAUnitQtyDetailService.ajax")
		{ }
	}
}
