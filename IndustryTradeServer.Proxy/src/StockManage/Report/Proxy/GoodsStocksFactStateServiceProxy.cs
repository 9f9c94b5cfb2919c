/*
 * Wraps a gather-report service and adds one CheckDetailLimit request to what
 * GatherReportParentServiceProxy provides.
 */
using Carpa.Collections;
using Carpa.Net;

namespace IndustryTradeServer.StockManage.Report.Proxy
{
    /// <summary>
    /// 商品库存现状表 服务代理
    /// </summary>
    public class GoodsStocksFactStateServiceProxy : CommonServer.Report.Proxy.GatherReportParentServiceProxy
    {
        /// <summary>
        /// The inherited gather-report operations share this service path.
        /// </summary>
        public GoodsStocksFactStateServiceProxy() : base("IndustryTradeServer/IndustryTradeServer.StockManage.Report.GoodsStocksFactStateService.ajax") { }

        /// <summary>
        /// CheckDetailLimit
        /// </summary>
        /// <param name="functionNo"></param>
        /// <param name="onSuccess"></param>
        /// <returns></returns>
        public void CheckDetailLimit(
           
            int functionNo,
        
            WebServiceSucceedEventHandler onSuccess
        ) {
            // Sends functionNo as an int. The untyped callback carries no result, and this request
            // has no direct overload.
            base.Invoke("CheckDetailLimit", new HashObject(new string[] { "functionNo" }, functionNo), onSuccess, null);
        }




    }

}
