using System.ComponentModel.Composition;
using System.Windows;
using Carpa.Data;
using Carpa.Silverlight;
using Carpa.Silverlight.Server;
using Carpa.Data.Persistent;
using System.Windows.Ria.Data;
using System.Windows.Controls;
using Carpa.Utility;
using Carpa.Collections;
using Carpa.Data.Orm;
using Carpa.Data.Orm.Criterion;
using Carpa.Net;
using IndustryTradeServer.StockManage.Report.Web;


namespace IndustryTradeServer.StockManage.Report.Proxy
{
	/// <summary>
	/// Only sets the endpoint; calls come from StockDetailBaseServiceProxy.
	/// </summary>
	public class StockQtyDetailServiceProxy : StockDetailBaseServiceProxy
	{
		public StockQtyDetailServiceProxy()
			: base("IndustryTradeServer/IndustryTradeServer.StockManage.Report.StockQtyDetailService.ajax")
		{
		}

	}
}
