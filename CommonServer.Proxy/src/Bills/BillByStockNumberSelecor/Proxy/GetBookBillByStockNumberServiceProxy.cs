/*
 * Binds BaseBillByStockNumberServiceProxy to the GetBookBillByStockNumberService endpoint and adds
 * no calls of its own.
 */
namespace CommonServer.Bills.BillByStockNumberSelecor.Proxy
{
    
    using CommonServer.Bills.BillByVchTypeSelecor.Proxy;
    using Carpa.Net;

    public class GetBookBillByStockNumberServiceProxy : BaseBillByStockNumberServiceProxy
    {
        public GetBookBillByStockNumberServiceProxy() : base("CommonServer/CommonServer.Bills.BillByStockNumberSelecor.GetBookBillByStockNumberService.ajax"){}
    }
}
