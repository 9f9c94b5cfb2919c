/*
 * Adds detail-data retrieval to the selector proxy it derives from. One parameter set is wrapped
 * under the key param and sent either with a callback or for a direct IList return.
 */
using System.Collections;
using Carpa.Net;
using Carpa.Collections;

namespace CommonServer.Bills.BillByVchTypeSelecor.Proxy
{
	public class WlhxGetBillByVchTypeServiceProxy : WLGetBillByVchTypeParentServiceProxy
	{
		public WlhxGetBillByVchTypeServiceProxy() : base("CommonServer/CommonServer.Bills.BillByVchTypeSelecor.WlhxGetBillByVchTypeService.ajax") { }
		public void GetDetailData(IHashObject param, WebServiceSucceedEventHandler<IList> onSuccess)
		{
			Invoke("GetDetailData", new HashObject(new string[]{"param"}, param), onSuccess);
		}
		public IList GetDetailData(IHashObject param)
		{
			return Invoke<IList>("GetDetailData", new HashObject(new string[]{"param"}, param));
		}
	}
}
