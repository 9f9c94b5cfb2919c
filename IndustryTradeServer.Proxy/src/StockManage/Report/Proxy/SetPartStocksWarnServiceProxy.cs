/*
 * Proxy for a stock-warning settings page that loads grid rows, saves edited rows and imports safe
 * quantities. Each request is sent as a named call and answered asynchronously with an IList.
 */
using Carpa.Net;
using Carpa.Collections;

namespace IndustryTradeServer.StockManage.Report.Proxy
{
    public class SetPartStocksWarnServiceProxy : PageServiceProxy
    {
        public SetPartStocksWarnServiceProxy()
            : base("IndustryTradeServer/IndustryTradeServer.StockManage.Report.SetPartStocksWarnService.ajax") { }

        public void GetGridData( WebServiceSucceedEventHandler<System.Collections.IList> onSuccess )
        {
            // Takes no arguments, so an empty HashObject is sent.
            base.Invoke<System.Collections.IList>("GetGridData", new HashObject(), onSuccess, null);
        }

        public void SaveData( string xml, WebServiceSucceedEventHandler<System.Collections.IList> onSuccess )
        {
            // The whole edit travels as one xml string under the key "xml", and the reply is also
            // an IList.
            base.Invoke<System.Collections.IList>("SaveData", new HashObject( new string[]{ "xml" },new object[]{ xml } ), onSuccess, null);
        }

        public void ImportSafeQty( string xml, WebServiceSucceedEventHandler<System.Collections.IList> onSuccess )
        {
            // Takes the same xml-string argument as SaveData but names the ImportSafeQty
            // operation.
            base.Invoke<System.Collections.IList>("ImportSafeQty", new HashObject( new string[]{ "xml" },new object[]{ xml } ), onSuccess, null);
        }
    }
}
