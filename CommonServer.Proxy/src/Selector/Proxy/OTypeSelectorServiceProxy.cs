/*
 * Extends the selector base proxy with two callback-only calls, each wrapping one IHashObject: a
 * delete that reports its result as a bool, and a grid-data query.
 */
using Carpa.Net;
using Carpa.Collections;

namespace CommonServer.Selector.Proxy
{
	public class OTypeSelectorServiceProxy : BaseSelectorServiceProxy
	{
		public OTypeSelectorServiceProxy() : base("CommonServer/CommonServer.Selector.OTypeSelectorService.ajax") { }
		public void Delete(IHashObject param, WebServiceSucceedEventHandler<bool> onSuccess)
		{
			Invoke("Delete", new HashObject(new string[]{"param"}, param), onSuccess);
		}
		public void GetGridData(IHashObject queryParams, WebServiceSucceedEventHandler<IHashObject> onSuccess)
		{
			Invoke("GetGridData", new HashObject(new string[]{"queryParams"}, queryParams), onSuccess);
		}
	}
}
