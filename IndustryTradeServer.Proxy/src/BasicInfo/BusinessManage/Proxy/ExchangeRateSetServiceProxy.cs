/*
 * Sends an exchange-rate update to the ExchangeRateSetService endpoint: UpdateRate wraps its
 * single argument under the key "pram" and hands the returned bool to onSuccess.
 */
using Carpa.Collections;
using Carpa.Net;
namespace IndustryTradeServer.BasicInfo.BusinessManage.Proxy
{
	public class ExchangeRateSetServiceProxy : PageServiceProxy
	{
		public ExchangeRateSetServiceProxy() : base("IndustryTradeServer/IndustryTradeServer.BasicInfo.BusinessManage.ExchangeRateSetService.ajax")
		{
		}
		public void UpdateRate(IHashObject pram, WebServiceSucceedEventHandler<bool> onSuccess)
		{
			base.Invoke<bool>("UpdateRate", new HashObject
			{
				{
					"pram",
					pram
				}
			}, onSuccess, null);
		}
	}
}
