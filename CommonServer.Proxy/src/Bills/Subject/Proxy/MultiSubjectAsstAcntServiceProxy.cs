/*
 * Forwards a four-value save request: both SaveData overloads put vchcode, atypeId, mtypeId and
 * type into a HashObject and call Invoke. One passes the IHashObject result to onSuccess and the
 * other returns it.
 */
using System;
using Carpa.Collections;
using Carpa.Net;
namespace CommonServer.Bills.Subject.Proxy {
	public class MultiSubjectAsstAcntServiceProxy : PageServiceProxy {
		public MultiSubjectAsstAcntServiceProxy ()
			: base("CommonServer/CommonServer.Bills.Subject.MultiSubjectAsstAcntService.ajax")
		{
		}
		
		public void SaveData(Int32 vchcode, String atypeId, String mtypeId, Int32 type, WebServiceSucceedEventHandler<IHashObject> onSuccess) {
			this.Invoke("SaveData", new HashObject(
				"vchcode", vchcode,
				"atypeId", atypeId,
				"mtypeId", mtypeId,
				"type", type
			), onSuccess);
		}
		
		public IHashObject SaveData(Int32 vchcode, String atypeId, String mtypeId, Int32 type) {
			return this.Invoke<IHashObject>("SaveData", new HashObject(
				"vchcode", vchcode,
				"atypeId", atypeId,
				"mtypeId", mtypeId,
				"type", type
			));
		}
	}
}
