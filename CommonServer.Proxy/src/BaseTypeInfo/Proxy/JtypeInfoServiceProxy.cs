/*
 * Proxy for the JtypeInfoService path whose four methods each wrap one remote call, all in handler
 * form only. Arguments go into a HashObject keyed by parameter name, with names and values paired
 * by position. The two writes differ in result type: UpdateJtypeInfo is typed to an int result,
 * InsertJtypeInfo to an IHashObject.
 */
namespace CommonServer.BaseTypeInfo.Proxy {
	using Carpa.Net;
	using Carpa.Collections;

	public class JtypeInfoServiceProxy : PageServiceProxy {
		public JtypeInfoServiceProxy() : base("CommonServer/CommonServer.BaseTypeInfo.JtypeInfoService.ajax") {
		}

		public void GetJtypeList(string jtypeid, WebServiceSucceedEventHandler<IHashObject> onSuccess) {
			Invoke<IHashObject>("GetJtypeList", new HashObject(new string[]{"jtypeid"}, new object[]{jtypeid}), onSuccess);
		}

		public void UpdateJtypeInfo(IHashObject hashObject, string parid, WebServiceSucceedEventHandler<int> onSuccess) {
			Invoke<int>("UpdateJtypeInfo", new HashObject(new string[]{"hashObject", "parid"}, new object[]{hashObject, parid}), onSuccess);
		}

		public void InsertJtypeInfo(IHashObject hashObject, string parid, WebServiceSucceedEventHandler<IHashObject> onSuccess) {
			Invoke<IHashObject>("InsertJtypeInfo", new HashObject(new string[]{"hashObject", "parid"}, new object[]{hashObject, parid}), onSuccess);
		}

		public void GetNextUserCode(string parTypeId, WebServiceSucceedEventHandler<string> onSuccess) {
			Invoke<string>("GetNextUserCode", new HashObject(new string[]{"parTypeId"}, new object[]{parTypeId}), onSuccess);
		}
	}
}
