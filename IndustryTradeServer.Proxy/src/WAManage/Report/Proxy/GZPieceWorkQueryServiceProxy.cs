/*
 * Report proxy deriving from DetailReportParentServiceProxy rather than PageServiceProxy, adding
 * GetGridData, which forwards a single queryParams map and hands the service's IHashObject reply
 * to onSuccess.
 */
using System.Windows;
using System.Windows.Controls;
using Carpa.Net;
using Carpa.Collections;
using IndustryTradeServer.WAManage.Report.Proxy;

namespace IndustryTradeServer.WAManage.Report.Proxy
{
	public class GZPieceWorkQueryServiceProxy : CommonServer.Report.Proxy.DetailReportParentServiceProxy
	{
		public GZPieceWorkQueryServiceProxy() :
			base("IndustryTradeServer/IndustryTradeServer.WAManage.Report.GZPieceWorkQueryService.ajax")
		{
		}
		
		public void GetGridData(Carpa.Collections.IHashObject queryParams ,Carpa.Net.WebServiceSucceedEventHandler<Carpa.Collections.IHashObject> onSuccess)
		{
			 Invoke<Carpa.Collections.IHashObject>("GetGridData",new HashObject(new string[]{"queryParams"},new object[]{queryParams}),onSuccess,null);
		}
	}
}
