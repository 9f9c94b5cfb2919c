/*
 * Proxy for the CommissionCostGatherService path on GatherReportParentServiceProxy, adding one
 * handler-only call.
 */
using Carpa.Collections;
using Carpa.Net;


namespace IndustryTradeServer.SaleManage.Report.Commission.Proxy
{
    public class CommissionCostGatherServiceProxy : CommonServer.Report.Proxy.GatherReportParentServiceProxy
    {
        public CommissionCostGatherServiceProxy()
            : base("IndustryTradeServer/IndustryTradeServer.SaleManage.Report.Commission.CommissionCostGatherService.ajax")
        {
			
        }

		/// <summary>
		/// GetLimit sends empty key and value arrays, so no arguments go out, and the bool result
		/// reaches only the onSuccess handler.
		/// </summary>
		public void GetLimit (Carpa.Net.WebServiceSucceedEventHandler<bool> onSuccess)
		{
			this.Invoke<bool>("GetLimit", (Carpa.Collections.IHashObject)new Carpa.Collections.HashObject(new string[]{}, new object[]{}), onSuccess, null);
		}

    }
}
