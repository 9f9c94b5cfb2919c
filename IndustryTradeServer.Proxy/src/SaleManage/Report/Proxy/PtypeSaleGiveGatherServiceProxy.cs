/*
 * Proxy for the PtypeSaleGiveGatherService path on BaseReportServiceProxy, adding one handler-only
 * CheckRights call.
 */
using Carpa.Collections;
using Carpa.Net;


namespace IndustryTradeServer.SaleManage.Report.Proxy
{
    public class PtypeSaleGiveGatherServiceProxy : CommonServer.Report.Proxy.BaseReportServiceProxy
    {
        public PtypeSaleGiveGatherServiceProxy()
            : base("IndustryTradeServer/IndustryTradeServer.SaleManage.Report.PtypeSaleGiveGatherService.ajax")
        {
			
        }

		/// <summary>
		/// functionNo is sent alone under the key "functionNo", and the IHashObject result reaches
		/// only the onSuccess handler, as there is no blocking overload.
		/// </summary>
		public void CheckRights (int functionNo, Carpa.Net.WebServiceSucceedEventHandler<Carpa.Collections.IHashObject> onSuccess)
		{
			this.Invoke<Carpa.Collections.IHashObject>("CheckRights", (Carpa.Collections.IHashObject)new Carpa.Collections.HashObject(new string[]{"functionNo"}, new object[]{functionNo}), onSuccess, null);
		}

    }
}
