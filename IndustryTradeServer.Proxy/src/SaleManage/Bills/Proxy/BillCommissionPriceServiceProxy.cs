/*
 * Proxy for the commission-price bill service, extending BillParentServiceProxy with two loaders.
 * Each loader packs its arguments into a HashObject and passes the result to the inherited Invoke,
 * with an IHashObject callback.
 */
namespace IndustryTradeServer.SaleManage.Bills.Proxy
{
    using Carpa.Net;
    using Carpa.Collections;
    using CommonServer.Bills.Proxy;

    public class BillCommissionPriceServiceProxy : BillParentServiceProxy
    {
        public BillCommissionPriceServiceProxy()
            : base("IndustryTradeServer/IndustryTradeServer.SaleManage.Bills.BillCommissionPriceService.ajax")
        {
        }

        /// <summary>
        /// Four values are paired with the four key strings by position, so the names array and the
        /// value list must change together.
        /// </summary>
        public void LoadOtherBill(int vchcode, int vchtype, int billtype, string dlyorders, WebServiceSucceedEventHandler<IHashObject> onSuccess)
        {
                    
            var param = new HashObject (new string[]{"vchcode","vchtype","billtype","dlyorders"}, vchcode, vchtype, billtype, dlyorders);
                
            Invoke<IHashObject>("LoadOtherBill", param, onSuccess);
        }

        /// <summary>
        /// Several voucher codes and detail orders travel as two strings; this proxy forwards them
        /// without splitting or checking them.
        /// </summary>
        public void LoadOtherBillData(string vchcodes, string dlyorders, WebServiceSucceedEventHandler<IHashObject> onSuccess)
        {
                    
            var param = new HashObject (new string[]{"vchcodes","dlyorders"}, vchcodes, dlyorders);
                
            Invoke<IHashObject>("LoadOtherBillData", param, onSuccess);
        }
    }
}
