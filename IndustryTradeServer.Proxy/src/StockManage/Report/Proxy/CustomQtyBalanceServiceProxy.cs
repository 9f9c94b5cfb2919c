/*
 * Proxy for the CustomQtyBalanceService path on GatherReportParentServiceProxy, adding a detail
 * query and a call that returns a string.
 */
using Carpa.Collections;
using Carpa.Net;

namespace IndustryTradeServer.StockManage.Report.Proxy {
    public class CustomQtyBalanceServiceProxy:CommonServer.Report.Proxy.GatherReportParentServiceProxy {
         public CustomQtyBalanceServiceProxy()
        : base("IndustryTradeServer/IndustryTradeServer.StockManage.Report.CustomQtyBalanceService.ajax") {
        }
		
		/// <summary>
		/// obj is nested whole under the key "obj", and GetDetail2 has no blocking overload.
		/// </summary>
		public void GetDetail2(Carpa.Collections.IHashObject obj, Carpa.Net.WebServiceSucceedEventHandler<Carpa.Collections.IHashObject> onSuccess)
		{
			this.Invoke<Carpa.Collections.IHashObject>("GetDetail2", (Carpa.Collections.IHashObject)new Carpa.Collections.HashObject(new string[]{"obj"}, new object[]{obj}), onSuccess, null);
		}

		
		/// <summary>
		/// Builds the argument object with the parameterless HashObject constructor instead of
		/// empty arrays, so no keys are added. The string result goes to the handler here and is
		/// returned directly by the overload below.
		/// </summary>
		public void CurrJxcPeriodToStartDate(Carpa.Net.WebServiceSucceedEventHandler<string> onSuccess)
		{
			this.Invoke<string>("CurrJxcPeriodToStartDate", (Carpa.Collections.IHashObject)new Carpa.Collections.HashObject(), onSuccess, null);
		}

		public string CurrJxcPeriodToStartDate()
		{
			return this.Invoke<string>("CurrJxcPeriodToStartDate", (Carpa.Collections.IHashObject)new Carpa.Collections.HashObject());
		}

    }
}
