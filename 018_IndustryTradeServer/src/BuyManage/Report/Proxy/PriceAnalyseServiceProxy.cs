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
using IndustryTradeServer.BuyManage.Report.Web;


namespace IndustryTradeServer.BuyManage.Report.Proxy
{
	/// <summary>
	/// Only sets the endpoint; every call comes from the detail report base proxy.
	/// </summary>
	public class PriceAnalyseServiceProxy : CommonServer.Report.Proxy.DetailReportParentServiceProxy
	{
		public PriceAnalyseServiceProxy()
			: base("IndustryTradeServer/IndustryTradeServer.BuyManage.Report.PriceAnalyseService.ajax")
		{
		}

	}
}
