/*
 * Proxy bound through BaseReportServiceProxy to the CallTemplateService path; DeleteData sends
 * VchType and the tids list as two keyed entries, with handler and int-returning overloads.
 */
namespace CommonServer.Report.Template.Proxy {
	using Carpa.Net;
	using Carpa.Collections;
	using System.Collections;

	public class CallTemplateServiceProxy : CommonServer.Report.Proxy.BaseReportServiceProxy {
		public CallTemplateServiceProxy() : base("CommonServer/CommonServer.Report.Template.CallTemplateService.ajax") {
		}

		public void DeleteData(int VchType, IList tids, WebServiceSucceedEventHandler<int> onSuccess) {
			Invoke<int>("DeleteData", new HashObject(new string[]{"VchType", "tids"}, new object[]{VchType, tids}), onSuccess);
		}

		public int DeleteData(int VchType, IList tids) {
			return Invoke<int>("DeleteData", new HashObject(new string[]{"VchType", "tids"}, new object[]{VchType, tids}));
		}
	}
}
