/*
 * Proxy for the InvoiceVchSetService path: GetDetail sends an lmode and is typed to an IList
 * result, and SaveConfig sends a list under the same lmode key, typed to bool.
 */
namespace CommonServer.CommonBox.Proxy {
	using Carpa.Net;
	using Carpa.Collections;
	using System.Collections;

	public class InvoiceVchSetServiceProxy : PageServiceProxy {
		public InvoiceVchSetServiceProxy() : base("CommonServer/CommonServer.CommonBox.InvoiceVchSetService.ajax") {
		}

		public void GetDetail(string lmode, WebServiceSucceedEventHandler<IList> onSuccess) {
			Invoke<IList>("GetDetail", new HashObject(new string[]{"lmode"}, new object[]{lmode}), onSuccess);
		}

		public void SaveConfig(IList list, string lmode, WebServiceSucceedEventHandler<bool> onSuccess) {
			Invoke<bool>("SaveConfig", new HashObject(new string[]{"list", "lmode"}, new object[]{list, lmode}), onSuccess);
		}
	}
}
