/*
 * Report proxy that reuses the gather-report calls of its base class and adds one asynchronous
 * call for fetching query conditions.
 */
using Carpa.Net;
using CommonServer.Report.Proxy;
using Carpa.Collections;

namespace IndustryTradeServer.StockManage.Report.Proxy
{
    public class BadSaleStockServiceProxy : GatherReportParentServiceProxy
    {
        public BadSaleStockServiceProxy()
            : base("IndustryTradeServer/IndustryTradeServer.StockManage.Report.BadSaleStockService.ajax") { }

        public void getQueryCondition( string condition, WebServiceSucceedEventHandler<IHashObject> onSuccess )
        {
            // Wraps the condition string under the key "condition"; the reply reaches onSuccess as
            // an IHashObject.
            base.Invoke<IHashObject>("getQueryCondition", new HashObject( new string[]{ "condition" },new object[]{ condition } ), onSuccess, null);
        }
    }
}
