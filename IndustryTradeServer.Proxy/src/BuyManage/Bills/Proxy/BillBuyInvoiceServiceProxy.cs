/*
 * Client proxy for the purchase-invoice bill service, derived from BillParentServiceProxy. It adds
 * one LoadOtherBill call in a handler form and a direct-return form. Both forms send the same four
 * named values to the remote "LoadOtherBill" method and yield an IHashObject.
 */
using Carpa.Net;
using Carpa.Collections;
using CommonServer.Bills.Proxy;

namespace IndustryTradeServer.BuyManage.Bills.Proxy
{
    public class BillBuyInvoiceServiceProxy : BillParentServiceProxy
    {
        public BillBuyInvoiceServiceProxy()
            : base("IndustryTradeServer/IndustryTradeServer.BuyManage.Bills.BillBuyInvoiceService.ajax")
        {
        }

        /// <summary>
        /// 生成采购发票
        /// </summary>
        /// <param name="vchcodelist">要生成单据的vchcode列表</param>
        /// <param name="dlyorders">要生成单据的订单列表</param>
        /// <param name="invoicemode">是否前台生单(1表示是,0表示否)</param>
        /// <param name="sourcevchcode">单据来源</param>
        /// <param name="onSuccess">处理方法</param>
        public void LoadOtherBill(string vchcodelist, string dlyorders, int invoicemode, int sourcevchcode, Carpa.Net.WebServiceSucceedEventHandler<Carpa.Collections.IHashObject> onSuccess)
        {
            // The four key names and the four values are matched by position. Any new parameter
            // must be added at the same index in both arrays.
            Invoke<Carpa.Collections.IHashObject>("LoadOtherBill", 
                new Carpa.Collections.HashObject(new string[] { "vchcodelist", "dlyorders", "invoicemode", "sourcevchcode" },
                   new object[] { vchcodelist, dlyorders, invoicemode, sourcevchcode }),
                onSuccess, null);
        }
        public Carpa.Collections.IHashObject LoadOtherBill(string vchcodelist, string dlyorders, int invoicemode, int sourcevchcode)
        {
            // Builds the identical argument object but returns the IHashObject to the caller
            // instead of passing it to a handler.
            return Invoke<Carpa.Collections.IHashObject>("LoadOtherBill", 
                new Carpa.Collections.HashObject(new string[] { "vchcodelist", "dlyorders", "invoicemode", "sourcevchcode" },
                    new object[] { vchcodelist, dlyorders, invoicemode, sourcevchcode }));
        }
    }
}
