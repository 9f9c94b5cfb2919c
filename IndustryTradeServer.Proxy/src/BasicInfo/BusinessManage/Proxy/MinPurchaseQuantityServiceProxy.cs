/*
 * Loads and saves minimum purchase quantities through the MinPurchaseQuantityService endpoint
 * bound in the constructor. Each call packs its arguments into a HashObject under fixed string
 * keys and gets an IList back.
 */
using Carpa.Collections;
using Carpa.Net;
using System.Collections;
namespace IndustryTradeServer.BasicInfo.BusinessManage.Proxy
{
	public class MinPurchaseQuantityServiceProxy : PageServiceProxy
	{
		public MinPurchaseQuantityServiceProxy() : base("IndustryTradeServer/IndustryTradeServer.BasicInfo.BusinessManage.MinPurchaseQuantityService.ajax")
		{
		}
		public void SaveData(string detail, WebServiceSucceedEventHandler<IList> onSuccess)
		{
			base.Invoke<IList>("SaveData", new HashObject
			{
				{
					"detail",
					detail
				}
			}, onSuccess, null);
		}
		/// <summary>
		/// Returns the IList to the caller instead of through a callback, but sends exactly the
		/// same "detail" key as the overload above.
		/// </summary>
		public IList SaveData(string detail)
		{
			return base.Invoke<IList>("SaveData", new HashObject
			{
				{
					"detail",
					detail
				}
			});
		}
		public void LoadData(WebServiceSucceedEventHandler<IList> onSuccess)
		{
			// No arguments are passed, so an empty HashObject is sent.
			base.Invoke<IList>("LoadData", new HashObject(), onSuccess, null);
		}
	}
}
