/*
 * Backs the EveryDayBookService report endpoint. GetDataSource returns rows for a queryParams
 * object, GetLastDateTime maps a date string to another string, and GetATypeInfo returns an
 * IHashObject for one typeId. Every operation has a callback overload and a returning overload
 * that send the same key.
 */
using System.Collections;
using Carpa.Collections;
using Carpa.Net;
using IndustryTradeServer.FAManage.Common.Proxy;
namespace IndustryTradeServer.FAManage.Report.Proxy
{
	public class EveryDayBookServiceProxy : FAManageServiceProxy
	{
		public EveryDayBookServiceProxy() : base("IndustryTradeServer/IndustryTradeServer.FAManage.Report.EveryDayBookService.ajax")
		{
		}
		public void GetDataSource(IHashObject queryParams, WebServiceSucceedEventHandler<IList> onSuccess)
		{
			base.Invoke<IList>("GetDataSource", new HashObject
			{
				{
					"queryParams",
					queryParams
				}
			}, onSuccess, null);
		}
		public IList GetDataSource(IHashObject queryParams)
		{
			return base.Invoke<IList>("GetDataSource", new HashObject
			{
				{
					"queryParams",
					queryParams
				}
			});
		}
		public void GetLastDateTime(string strDate, WebServiceSucceedEventHandler<string> onSuccess)
		{
			// The date stays a string in both directions, so callers must parse the reply
			// themselves; this proxy does no conversion.
			base.Invoke<string>("GetLastDateTime", new HashObject
			{
				{
					"strDate",
					strDate
				}
			}, onSuccess, null);
		}
		public string GetLastDateTime(string strDate)
		{
			return base.Invoke<string>("GetLastDateTime", new HashObject
			{
				{
					"strDate",
					strDate
				}
			});
		}
		public void GetATypeInfo(string typeId, WebServiceSucceedEventHandler<IHashObject> onSuccess)
		{
			base.Invoke<IHashObject>("GetATypeInfo", new HashObject
			{
				{
					"typeId",
					typeId
				}
			}, onSuccess, null);
		}
		public IHashObject GetATypeInfo(string typeId)
		{
			return base.Invoke<IHashObject>("GetATypeInfo", new HashObject
			{
				{
					"typeId",
					typeId
				}
			});
		}
	}
}
