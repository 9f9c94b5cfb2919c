/*
 * Extends the buy detail base proxy with two per-stock detail queries. Both wrap the caller's
 * whole condition object under the single key "obj" and return the server's reply as an
 * IHashObject through onSuccess; they differ only in the remote method name.
 */
namespace IndustryTradeServer.BuyManage.Report.Proxy
{
    using Carpa.Collections;
    using Carpa.Net;

    public class StockBuyDetailServiceProxy : BuyDetailBaseServiceProxy
    {
        public StockBuyDetailServiceProxy() : base("IndustryTradeServer/IndustryTradeServer.BuyManage.Report.StockBuyDetailService.ajax")
        {
        }
        
        public void GetDetailByStock(IHashObject obj, WebServiceSucceedEventHandler<IHashObject> onSuccess)
        {
            base.Invoke<IHashObject>("GetDetailByStock", new HashObject(new string[] { "obj" }, new object[] { obj }), onSuccess, null);
        }

        public void GetDetailByStockOther(IHashObject obj, WebServiceSucceedEventHandler<IHashObject> onSuccess)
        {
            base.Invoke<IHashObject>("GetDetailByStockOther", new HashObject(new string[] { "obj" }, new object[] { obj }), onSuccess, null);
        }
    }
}
