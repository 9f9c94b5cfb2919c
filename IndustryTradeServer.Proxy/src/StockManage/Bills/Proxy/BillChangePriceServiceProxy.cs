/*
 * Bill proxy that extends BillParentServiceProxy with one handler-based LoadOtherBill call, sent
 * to the BillChangePrice service address passed to the base constructor.
 */
using Carpa.Collections;
using Carpa.Net;
using CommonServer.Bills.Proxy;

namespace IndustryTradeServer.StockManage.Bills.Proxy
{
    public class BillChangePriceServiceProxy : BillParentServiceProxy
    {
        public BillChangePriceServiceProxy() : base("IndustryTradeServer/IndustryTradeServer.StockManage.Bills.BillChangePriceService.ajax") { }

        /// <summary>
        /// 装载其它计划出库单
        /// </summary>
        /// <param name="vchcode">参数：int类型。</param>
        /// <param name="vchtype">参数：int类型</param>
        /// <param name="billtype">参数:int型</param>
        /// <param name="dlyorders">参数：String类型。</param>
        /// <param name="onSuccess">委托参数：IHashObject类型。</param>
        public void LoadOtherBill(int vchcode, int vchtype, int billtype, string dlyorders, WebServiceSucceedEventHandler<IHashObject> onSuccess)
        {
            // The four key names line up by position with the four values that follow. Adding a
            // parameter means adding both a key and a value in the same slot.
            this.Invoke<IHashObject>("LoadOtherBill", new HashObject(new string[] { "vchcode", "vchtype", "billtype", "dlyorders" }
                    , vchcode, vchtype, billtype, dlyorders), onSuccess);
        }
    }
}
