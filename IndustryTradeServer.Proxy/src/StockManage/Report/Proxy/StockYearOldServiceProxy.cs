/*
 * Client proxy for the stock aging report, adding four parameterless queries to
 * BaseReportServiceProxy, each in a callback form and a returning form. Every call sends an empty
 * HashObject and yields either a Boolean or a string.
 */
using System;
using System.Windows;
using Carpa.Net;
using Carpa.Collections;
using CommonServer.Report.Proxy;

namespace IndustryTradeServer.StockManage.Report.Proxy
{
	public class StockYearOldServiceProxy : BaseReportServiceProxy
	{
		public StockYearOldServiceProxy() : base("IndustryTradeServer/IndustryTradeServer.StockManage.Report.StockYearOldService.ajax") {
		}

		public void CheckViewCost( WebServiceSucceedEventHandler<Boolean> onSuccess ) {
			Invoke<Boolean>( "CheckViewCost", new HashObject(  ), onSuccess, null );
		}

		public Boolean CheckViewCost(  ) {
			return Invoke<Boolean>( "CheckViewCost", new HashObject(  ) );
		}

		public void CurrJxcPeriodToStartDate( WebServiceSucceedEventHandler<string> onSuccess ) {
			// The date comes back as a string that the proxy neither parses nor validates, so
			// callers must convert it themselves.
			Invoke<string>( "CurrJxcPeriodToStartDate", new HashObject(  ), onSuccess, null );
		}

		public string CurrJxcPeriodToStartDate(  ) {
			return Invoke<string>( "CurrJxcPeriodToStartDate", new HashObject(  ) );
		}

		public void CurrJxcPeriodToEndDate( WebServiceSucceedEventHandler<string> onSuccess ) {
			Invoke<string>( "CurrJxcPeriodToEndDate", new HashObject(  ), onSuccess, null );
		}

		public string CurrJxcPeriodToEndDate(  ) {
			return Invoke<string>( "CurrJxcPeriodToEndDate", new HashObject(  ) );
		}

		public void OpenDate( WebServiceSucceedEventHandler<string> onSuccess ) {
			// OpenDate follows the same pattern and also returns a string.
			Invoke<string>( "OpenDate", new HashObject(  ), onSuccess, null );
		}

		public string OpenDate(  ) {
			return Invoke<string>( "OpenDate", new HashObject(  ) );
		}
	}
}
