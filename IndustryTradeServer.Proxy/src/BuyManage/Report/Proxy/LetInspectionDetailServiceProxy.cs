/*
 * Client proxy for the let-inspection detail report; it sets only the service path and declares no
 * calls, so any it offers come from DetailReportParentServiceProxy.
 */
using System.Windows;
using Carpa.Net;
using Carpa.Collections;
using CommonServer.Report.Proxy;

namespace IndustryTradeServer.BuyManage.Report.Proxy
{
	public class LetInspectionDetailServiceProxy : DetailReportParentServiceProxy
	{
		public LetInspectionDetailServiceProxy() : base("IndustryTradeServer/IndustryTradeServer.BuyManage.Report.LetInspectionDetailService.ajax") {
		}
	}
}
