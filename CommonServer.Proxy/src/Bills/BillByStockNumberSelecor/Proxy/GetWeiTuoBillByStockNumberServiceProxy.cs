/*
 * Binds the stock-number lookup base to one fixed service path; it declares no methods of its own,
 * so any call it makes goes through members inherited from its base classes.
 */
using Carpa;
using Carpa.Collections;
using Carpa.Net;

using CommonServer.Bills.BillByStockNumberSelecor.Proxy;

namespace CommonServer.Bills.BillByStockNumberSelecor.Proxy
{
    /// <summary>
    /// 按股票代码查找委托单对应的service协议类
    /// </summary>
    public class GetWeiTuoBillByStockNumberServiceProxy : BaseBillByStockNumberServiceProxy
    {
        public GetWeiTuoBillByStockNumberServiceProxy() : base("CommonServer/CommonServer.Bills.BillByStockNumberSelecor.GetWeiTuoBillByStockNumberService.ajax")
        {
        }
    }
}
