/*
 * Client-side proxy for a remote product price-setting page service at a fixed ajax path. Each
 * method packs its arguments into a HashObject keyed by parameter name and passes it, with the
 * remote method name, to the inherited Invoke. Overloads that take a handler deliver the result,
 * or just success, through it. GetShowNameCount also has a form that returns the int count
 * directly. The proxy keeps no state beyond the service path it passes to its base.
 */
#pragma warning disable 1591

namespace IndustryTradeServer.BasicInfo.BusinessManage.Proxy
{
	using System.Collections;
	using System.Collections.Generic;
	using Carpa.Net;
	using Carpa.Collections;
	
	public partial class PtypePriceSettingServiceProxy : PageServiceProxy
	{
		public PtypePriceSettingServiceProxy() :
				base("IndustryTradeServer/IndustryTradeServer.BasicInfo.BusinessManage.PtypePriceSettingService.ajax")
		{
		}

		public void ReadData(WebServiceSucceedEventHandler<IList> onSuccess)
		{
			Invoke<IList>("ReadData", new HashObject(), onSuccess);
		}

		public void SetVisible(IHashObject RowData, WebServiceSucceedEventHandler onSuccess)
		{
			Invoke("SetVisible", new HashObject("RowData", RowData), onSuccess);
		}

		public void GetShowNameCount(string showname, string datafield, WebServiceSucceedEventHandler<int> onSuccess)
		{
			Invoke<int>("GetShowNameCount", new HashObject("showname", showname, "datafield", datafield), onSuccess);
		}

		public int GetShowNameCount(string showname, string datafield)
		{
			return Invoke<int>("GetShowNameCount", new HashObject("showname", showname, "datafield", datafield));
		}

		public void UpdateShowName(string showname, string datafield, WebServiceSucceedEventHandler onSuccess)
		{
			Invoke("UpdateShowName", new HashObject("showname", showname, "datafield", datafield), onSuccess);
		}

	}

}

#pragma warning restore 1591
