/*
 * Proxy for a remote page service in the OA base-info area. Delete sends the given param bag and
 * reports only success. GetCount yields an int either to a callback or directly.
 */
#pragma warning disable 1591

namespace IndustryTradeServer.WorkTable.BusinessManage.OABaseInfo.Proxy
{
	using Carpa.Net;
	using Carpa.Collections;
	
	public partial class MySoftWareServiceProxy : PageServiceProxy
	{
		public MySoftWareServiceProxy() :
				base("IndustryTradeServer/IndustryTradeServer.WorkTable.BusinessManage.OABaseInfo.MySoftWareService.ajax")
		{
		}

		public void Delete(IHashObject param, WebServiceSucceedEventHandler onSuccess)
		{
			Invoke("Delete", new HashObject("param", param), onSuccess);
		}

		public void GetCount(WebServiceSucceedEventHandler<int> onSuccess)
		{
			Invoke<int>("GetCount", new HashObject(), onSuccess);
		}

		public int GetCount()
		{
			return Invoke<int>("GetCount", new HashObject());
		}

	}

}

#pragma warning restore 1591
