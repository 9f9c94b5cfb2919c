/*
 * Client-side proxy for the stock report service at the address passed to the base constructor. On
 * top of the inherited report calls, it adds one call that fetches a start date as a string. That
 * call comes in two forms: one hands the result to a callback, and the other returns it to the
 * caller.
 */
using Carpa.Collections;
using Carpa.Net;
using CommonServer.Report.Proxy;

namespace IndustryTradeServer.StockManage.Report.Proxy
{
    /// <summary>
    /// 商品库存真实状态类
    /// </summary>
	public class GoodsStocksFactListServiceProxy : BaseReportServiceProxy
	{
		/// <summary>
		/// 商品库存真实状态类
		/// </summary>
        public GoodsStocksFactListServiceProxy()
            : base("IndustryTradeServer/IndustryTradeServer.StockManage.Report.GoodsStocksFactListService.ajax")
			{}
		#region 从服务器获取当前进销存期间开始日期

		/// <summary>
		/// The server method takes no arguments, so an empty HashObject is sent. The string reaches
		/// the caller only through onSuccess, and null is passed as the final Invoke argument.
		/// </summary>
		public void CurrJxcPeriodToStartDate(WebServiceSucceedEventHandler<string> onSuccess)
		{
			this.Invoke<string>("CurrJxcPeriodToStartDate", new HashObject(),
				onSuccess,
				null);
		}
		/// <summary>
		/// Same server call as the callback overload, but Invoke's result is returned directly
		/// instead of being handed to a handler.
		/// </summary>
		public string CurrJxcPeriodToStartDate()
		{
			return this.Invoke<string>("CurrJxcPeriodToStartDate", new HashObject());
		}
		#endregion
	}
}
