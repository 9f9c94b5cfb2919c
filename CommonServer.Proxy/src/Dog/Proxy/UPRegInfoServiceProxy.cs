/*
 * Proxy for the UPRegInfoService path; UpRegInfo nests its param hash under the single key "param"
 * and is typed to an IHashObject result.
 */
namespace CommonServer.Dog.Proxy {
	using Carpa.Net;
	using Carpa.Collections;

	public class UPRegInfoServiceProxy : PageServiceProxy {
		public UPRegInfoServiceProxy() : base("CommonServer/CommonServer.Dog.UPRegInfoService.ajax") {
		}

		public void UpRegInfo(IHashObject param, WebServiceSucceedEventHandler<IHashObject> onSuccess) {
			Invoke<IHashObject>("UpRegInfo", new HashObject(new string[]{"param"}, new object[]{param}), onSuccess);
		}
	}
}
