/*
 * Declares only a constructor, so every call made through this proxy uses
 * DetailReportParentServiceProxy members against the PriceAnalyseService path.
 */
using System.Windows;
using System.Windows.Controls;
using Carpa.Collections;
using Carpa.Net;


namespace IndustryTradeServer.BuyManage.Report.Proxy
{
	public class PriceAnalyseServiceProxy : CommonServer.Report.Proxy.DetailReportParentServiceProxy
	{
		public PriceAnalyseServiceProxy()
			: base("IndustryTradeServer/IndustryTradeServer.BuyManage.Report.PriceAnalyseService.ajax")
		{
		}

	}
}
