/*
 * Proxy for the GoodsStocksBalance report service, adding helper calls to the inherited gather
 * report members. CurrJxcPeriodToStartDate and CheckFun take no arguments and exist both with an
 * onSuccess handler and as a direct return. The three pricemode lookups have only the handler form
 * and deliver strings through it. Each call builds a new HashObject for its arguments, and the
 * class holds nothing between calls.
 */
using Carpa.Collections;
using Carpa.Net;
using CommonServer.Report.Proxy;

namespace IndustryTradeServer.StockManage.Report.Proxy
{
    public class GoodsStocksBalanceServiceProxy : GatherReportParentServiceProxy
    {
        public GoodsStocksBalanceServiceProxy() : base("IndustryTradeServer/IndustryTradeServer.StockManage.Report.GoodsStocksBalanceService.ajax") { }

        /// <summary>
        /// 获取当前进销存年月日
        /// </summary>
        /// <param name="onSuccess">委托参数：String类型</param>
        public void CurrJxcPeriodToStartDate(WebServiceSucceedEventHandler<string> onSuccess)
        {
            // Calls without arguments send an empty HashObject, not null.
            this.Invoke<string>("CurrJxcPeriodToStartDate", new HashObject(), onSuccess);
        }

        public string CurrJxcPeriodToStartDate()
        {
            return this.Invoke<string>("CurrJxcPeriodToStartDate", new HashObject());
        }

        /// <summary>
        /// 重量功能是否使用
        /// </summary>
        /// <param name="onSuccess">委托参数：bool类型</param>
        public void CheckFun(WebServiceSucceedEventHandler<bool> onSuccess)
        {
            this.Invoke<bool>("CheckFun", new HashObject(), onSuccess);
        }

        /// <summary>
        /// In this form the bool comes back directly from Invoke instead of through a handler.
        /// </summary>
        public bool CheckFun()
        {
            return this.Invoke<bool>("CheckFun", new HashObject());
        }

        /// <summary>
        /// 结余合计字段
        /// </summary>
        /// <param name="pricemode">参数：int类型。</param>
        /// <param name="onSuccess">委托参数：string类型。</param>
        public void GetTotalFiled(int pricemode, WebServiceSucceedEventHandler<string> onSuccess)
        {
            // GetTotalFiled, GetPriceFiled and GetPriceName all send the single key "pricemode",
            // so the same pricemode value can be passed to all three.
            this.Invoke<string>("GetTotalFiled", new HashObject(new string[] { "pricemode" }, pricemode), onSuccess);
        }

        /// <summary>
        /// 结余单价金额字段
        /// </summary>
        /// <param name="pricemode">参数：int类型。</param>
        /// <param name="onSuccess">委托参数：string类型。</param>
        public void GetPriceFiled(int pricemode, WebServiceSucceedEventHandler<string> onSuccess)
        {
            this.Invoke<string>("GetPriceFiled", new HashObject(new string[] { "pricemode" }, pricemode), onSuccess);
        }

        /// <summary>
        /// 获取单价金额列名
        /// </summary>
        /// <param name="pricemode">参数：int类型。</param>
        /// <param name="onSuccess">委托参数：string类型。</param>
        public void GetPriceName(int pricemode, WebServiceSucceedEventHandler<string> onSuccess)
        {
            this.Invoke<string>("GetPriceName", new HashObject(new string[] { "pricemode" }, pricemode), onSuccess);
        }
    }
}
