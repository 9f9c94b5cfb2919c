/*
 * Declares only a constructor, so this proxy reuses StockDetailBaseServiceProxy members against
 * the StockQtyDetailService path.
 */
using System.Windows;
using System.Windows.Controls;
using Carpa.Collections;
using Carpa.Net;


namespace IndustryTradeServer.StockManage.Report.Proxy
{
	public class StockQtyDetailServiceProxy : StockDetailBaseServiceProxy
	{
		public StockQtyDetailServiceProxy()
			: base("IndustryTradeServer/IndustryTradeServer.StockManage.Report.StockQtyDetailService.ajax")
		{
		}

	}
}
