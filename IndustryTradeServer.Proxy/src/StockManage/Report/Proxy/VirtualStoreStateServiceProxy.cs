/*
 * Proxy for a virtual-store state summary report built on GatherReportParentServiceProxy. It adds
 * four calls, each with a callback form, and only ShowFoot also has an overload that returns its
 * bool directly.
 */
using CommonServer.Report.Proxy;
using Carpa.Collections;
using Carpa.Net;

namespace IndustryTradeServer.StockManage.Report.Proxy
{
	public class VirtualStoreStateServiceProxy : GatherReportParentServiceProxy
	{
		public VirtualStoreStateServiceProxy() : base("IndustryTradeServer/IndustryTradeServer.StockManage.Report.VirtualStoreStateService.ajax")
		{
		}

		public void CheckFunction(WebServiceSucceedEventHandler<bool> onSuccess)
		{
			Invoke<bool>("CheckFunction", new HashObject(), onSuccess, null);
		}

		public void WriteLog(string log, WebServiceSucceedEventHandler<int> onSuccess)
		{
			// The log text is sent as-is under the key log. The int that comes back goes to
			// onSuccess unexamined.
			Invoke<int>("WriteLog", new HashObject(new string[]{"log"}, log), onSuccess, null);
		}

		public void RetLimit(WebServiceSucceedEventHandler<bool> onSuccess)
		{
			Invoke<bool>("RetLimit", new HashObject(), onSuccess, null);
		}

		public void ShowFoot(WebServiceSucceedEventHandler<bool> onSuccess)
		{
			Invoke<bool>("ShowFoot", new HashObject(), onSuccess, null);
		}

		public bool ShowFoot()
		{
			return Invoke<bool>("ShowFoot", new HashObject());
		}
	}
}
