/*
 * Client proxy for the WellSaleStockService endpoint, built on GatherReportParentServiceProxy. It
 * adds one callback call that sends a condition string and receives a table.
 */
using CommonServer.Report.Proxy;
using Carpa.Net;
using Carpa.Collections;

namespace  IndustryTradeServer.StockManage.Report.Proxy
{
    public class WellSaleStockServiceProxy : GatherReportParentServiceProxy
    {
        public WellSaleStockServiceProxy() : base("IndustryTradeServer/IndustryTradeServer.StockManage.Report.WellSaleStockService.ajax")
        {
            
        }
        /// <summary>
        /// 根据报表所有者的初始条件获取查询的条件
        /// </summary>
        public void getQueryCondition(string condition, WebServiceSucceedEventHandler<IHashObject> onSuccess)
        {
            // The condition string is sent as is under "condition", the method name keeps its
            // lowercase spelling, and the callback receives an IHashObject.
            Invoke<IHashObject>("getQueryCondition", new HashObject(new string[]{"condition"},new object[]{condition}),onSuccess);
        }
    }
}
