/*
 * Proxy for the CtypeSaleGiveGatherService path on BaseReportServiceProxy, adding one handler-only
 * CheckRights call.
 */
using Carpa.Collections;
using Carpa.Net;


namespace IndustryTradeServer.SaleManage.Report.Proxy
{
    public class CtypeSaleGiveGatherServiceProxy : CommonServer.Report.Proxy.BaseReportServiceProxy
    {
        public CtypeSaleGiveGatherServiceProxy()
            : base("IndustryTradeServer/IndustryTradeServer.SaleManage.Report.CtypeSaleGiveGatherService.ajax")
        {
			
        }

		/// <summary>
		/// The int functionNo is the only argument, sent under the key "functionNo"; the result
		/// comes back through onSuccess as an IHashObject, not a bool.
		/// </summary>
		public void CheckRights (int functionNo, Carpa.Net.WebServiceSucceedEventHandler<Carpa.Collections.IHashObject> onSuccess)
		{
			this.Invoke<Carpa.Collections.IHashObject>("CheckRights", (Carpa.Collections.IHashObject)new Carpa.Collections.HashObject(new string[]{"functionNo"}, new object[]{functionNo}), onSuccess, null);
		}

    }
}
