/*
 * Client-side stub for one remote call: OpenFile sends the file name under the key "openFileName"
 * to the remote "OpenFile" method and passes the IList result to onSuccess.
 */
using System.Collections;

using Carpa.Net;


namespace IndustryTradeServer.BasicInfo.BusinessManage.Proxy {
	public class CustomerAgreeMentPriceImportServiceProxy : PageServiceProxy {

		public CustomerAgreeMentPriceImportServiceProxy() : base("IndustryTradeServer/IndustryTradeServer.BasicInfo.BusinessManage.CustomerAgreeMentPriceImportService.ajax") {
		}


		public void OpenFile(string openFileName, WebServiceSucceedEventHandler<IList> onSuccess) {
			object[] _arguments = {openFileName};
			string[] _names = {"openFileName"};
			base.Invoke<IList>("OpenFile", new Carpa.Collections.HashObject(_names, _arguments), onSuccess, null);
		}
	}
}
