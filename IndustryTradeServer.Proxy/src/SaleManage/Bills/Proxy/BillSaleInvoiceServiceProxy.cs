/*
 * Extends BillParentServiceProxy with LoadOtherBill on the service path fixed in the constructor.
 * It is offered with a callback and as a returning method, both sending the same four named values
 * and getting an IHashObject back.
 */
using Carpa.Net;
using Carpa.Collections;

namespace IndustryTradeServer.SaleManage.Bills.Proxy
{
    /// <summary>
    /// 销售开票
    /// </summary>
    public partial class BillSaleInvoiceServiceProxy : CommonServer.Bills.Proxy.BillParentServiceProxy
    {
        public BillSaleInvoiceServiceProxy() : base("IndustryTradeServer/IndustryTradeServer.SaleManage.Bills.BillSaleInvoiceService.ajax")
        {
        }

        /// <summary>
/// 获得发货单数据
/// </summary>
public void LoadOtherBill (string vchcodelist, string dlyorders, int invoicemode, int sourcevchcode, WebServiceSucceedEventHandler<Carpa.Collections.IHashObject> onSuccess)
{
    // vchcodelist and dlyorders are single strings rather than lists, and invoicemode and
    // sourcevchcode are boxed ints. All four keys appear in the same order as their values.
    Invoke<Carpa.Collections.IHashObject>("LoadOtherBill", new Carpa.Collections.HashObject(new string[]{"vchcodelist","dlyorders","invoicemode","sourcevchcode"}, new object[]{vchcodelist,dlyorders,invoicemode,sourcevchcode}), onSuccess, null);
}public Carpa.Collections.IHashObject LoadOtherBill (string vchcodelist, string dlyorders, int invoicemode, int sourcevchcode)
{
    return Invoke<Carpa.Collections.IHashObject>("LoadOtherBill", new Carpa.Collections.HashObject(new string[]{"vchcodelist","dlyorders","invoicemode","sourcevchcode"}, new object[]{vchcodelist,dlyorders,invoicemode,sourcevchcode}));
}
    }
}
