/*
 * Client proxy for buy-advice settings: GetConfig fetches a list and SaveAllConfig sends one back,
 * both asynchronously through callbacks.
 */
using System.Collections;
using System.Windows;
using System.Collections.Generic;
using Carpa.Net;
using Carpa.Collections;

namespace IndustryTradeServer.BuyManage.Report.Proxy
{
	public class BuyAdviceConfigServiceProxy : PageServiceProxy
	{
		public BuyAdviceConfigServiceProxy() : base("IndustryTradeServer/IndustryTradeServer.BuyManage.Report.BuyAdviceConfigService.ajax") {
		}

		public void GetConfig( WebServiceSucceedEventHandler<IList> onSuccess ) {
			Invoke<IList>( "GetConfig", new HashObject(  ), onSuccess, null );
		}

		public void SaveAllConfig( IList dataSource, WebServiceSucceedEventHandler onSuccess ) {
			// The whole list is sent as one value under the key "dataSource", and the callback
			// carries no result.
			Invoke( "SaveAllConfig", new HashObject( new string[] { "dataSource" }, new object[] { dataSource } ), onSuccess, null );
		}
	}
}
