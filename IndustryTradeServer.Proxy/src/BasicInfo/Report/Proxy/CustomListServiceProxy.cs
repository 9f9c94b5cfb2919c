/*
 * Proxy for a remote custom-list report service, adding one call, GetCustomData, to what
 * BaseListServiceProxy provides. Both overloads send the name under the key "CustomName". The
 * callback form passes a trailing null as Invoke's fourth argument, which the returning form
 * omits.
 */
#pragma warning disable 1591

namespace IndustryTradeServer.BasicInfo.Report.Proxy
{
	using Carpa.Net;
	using Carpa.Collections;
	using CommonServer.Report.Proxy;
	
	public partial class CustomListServiceProxy : BaseListServiceProxy
	{
		public CustomListServiceProxy() :
				base("IndustryTradeServer/IndustryTradeServer.BasicInfo.Report.CustomListService.ajax")
		{
		}

		public void GetCustomData(string CustomName, WebServiceSucceedEventHandler<IHashObject> onSuccess)
		{
			this.Invoke<IHashObject>("GetCustomData", new HashObject("CustomName", CustomName), onSuccess, null);
		}

		public IHashObject GetCustomData(string CustomName)
		{
			return this.Invoke<IHashObject>("GetCustomData", new HashObject("CustomName", CustomName));
		}

	}

}

#pragma warning restore 1591
