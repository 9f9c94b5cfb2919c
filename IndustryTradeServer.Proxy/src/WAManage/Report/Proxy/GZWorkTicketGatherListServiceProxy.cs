/*
 * Client proxy for the work-ticket gather list report, adding GetGridData on top of
 * GatherReportParentServiceProxy.
 */
using System.Windows;
using Carpa.Net;
using Carpa.Collections;
using CommonServer.Report.Proxy;

namespace IndustryTradeServer.WAManage.Report.Proxy
{
	public class GZWorkTicketGatherListServiceProxy : GatherReportParentServiceProxy
	{
		public GZWorkTicketGatherListServiceProxy() : base("IndustryTradeServer/IndustryTradeServer.WAManage.Report.GZWorkTicketGatherListService.ajax") {
		}

		public void GetGridData( IHashObject queryParams, WebServiceSucceedEventHandler<IHashObject> onSuccess ) {
			// The caller's query parameters are nested as one value under "queryParams" rather
			// than spread into separate keys.
			Invoke<IHashObject>( "GetGridData", new HashObject( new string[] { "queryParams" }, new object[] { queryParams } ), onSuccess, null );
		}
	}
}
