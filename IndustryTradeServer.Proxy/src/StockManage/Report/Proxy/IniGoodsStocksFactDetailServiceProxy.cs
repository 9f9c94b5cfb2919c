using Carpa.Collections;
using Carpa.Net;
using CommonServer.Report.Proxy;

namespace IndustryTradeServer.StockManage.Report.Proxy
{
	/// <summary>
	///  初始石存明细查询 
	/// </summary>
    public class IniGoodsStocksFactDetailServiceProxy : DetailReportParentServiceProxy
	{
		/// <summary>
		/// 构造函数
		/// </summary>
		public IniGoodsStocksFactDetailServiceProxy()
            : base("IndustryTradeServer/IndustryTradeServer.StockManage.Report.IniGoodsStocksFactDetailService.ajax")
		{ }
	}
}
