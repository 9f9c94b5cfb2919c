/*
 * Proxy for the BillCommissionChangePriceService path that adds a single handler-only call,
 * LoadOtherBill, to the bill base proxy.
 */
using Carpa.Collections;
using Carpa.Net;


namespace IndustryTradeServer.SaleManage.Bills.Proxy
{
    public class BillCommissionChangePriceServiceProxy : CommonServer.Bills.Proxy.BillParentServiceProxy
    {
        public BillCommissionChangePriceServiceProxy()
            : base("IndustryTradeServer/IndustryTradeServer.SaleManage.Bills.BillCommissionChangePriceService.ajax")
        {
			
        }

		/// <summary>
		/// The four values are sent under keys that match their parameter names, paired by
		/// position; dlyorders is sent as a plain string.
		/// </summary>
		public void LoadOtherBill (int vchcode, int vchtype, int billtype, string dlyorders, Carpa.Net.WebServiceSucceedEventHandler<Carpa.Collections.IHashObject> onSuccess)
		{
			this.Invoke<Carpa.Collections.IHashObject>("LoadOtherBill", (Carpa.Collections.IHashObject)new Carpa.Collections.HashObject(new string[]{"vchcode","vchtype","billtype","dlyorders"}, new object[]{vchcode,vchtype,billtype,dlyorders}), onSuccess, null);
		}

    }
}
