/*
 * Client proxy for the inquire-price list report, adding three delete-related calls to
 * BaseReportServiceProxy. Each call sends one argument under a fixed key, delivers a Boolean to
 * the callback and passes null as the final Invoke argument.
 */
using System;
using System.Windows;
using Carpa.Net;
using Carpa.Collections;
using CommonServer.Report.Proxy;

namespace IndustryTradeServer.BuyManage.Bills.Proxy
{
	public class BillInquirePriceListServiceProxy : BaseReportServiceProxy
	{
		public BillInquirePriceListServiceProxy() : base("IndustryTradeServer/IndustryTradeServer.BuyManage.Bills.BillInquirePriceListService.ajax") {
		}

		public void DeleteByVchCode( int vchcode, WebServiceSucceedEventHandler<Boolean> onSuccess ) {
			Invoke<Boolean>( "DeleteByVchCode", new HashObject( new string[] { "vchcode" }, new object[] { vchcode } ), onSuccess, null );
		}

		public void CheckIsDeleteInx( int vchcode, WebServiceSucceedEventHandler<Boolean> onSuccess ) {
			Invoke<Boolean>( "CheckIsDeleteInx", new HashObject( new string[] { "vchcode" }, new object[] { vchcode } ), onSuccess, null );
		}

		public void DeleteByTidy( string date, WebServiceSucceedEventHandler<Boolean> onSuccess ) {
			// The date is sent as a string in whatever format the caller supplies; the proxy does
			// not parse it.
			Invoke<Boolean>( "DeleteByTidy", new HashObject( new string[] { "date" }, new object[] { date } ), onSuccess, null );
		}
	}
}
