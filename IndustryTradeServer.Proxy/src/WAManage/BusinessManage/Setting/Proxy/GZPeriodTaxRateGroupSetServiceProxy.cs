/*
 * Client proxy for period tax-rate group settings, adding one asynchronous call that fetches the
 * grid data as an IList through a callback.
 */
using System.Collections;
using System.Windows;
using System.Collections.Generic;
using Carpa.Net;
using Carpa.Collections;

namespace IndustryTradeServer.WAManage.BusinessManage.Setting.Proxy
{
	public class GZPeriodTaxRateGroupSetServiceProxy : PageServiceProxy
	{
		public GZPeriodTaxRateGroupSetServiceProxy() : base("IndustryTradeServer/IndustryTradeServer.WAManage.BusinessManage.Setting.GZPeriodTaxRateGroupSetService.ajax") {
		}

		public void GetDataSource( WebServiceSucceedEventHandler<IList> onSuccess ) {
			Invoke<IList>( "GetDataSource", new HashObject(  ), onSuccess, null );
		}
	}
}
