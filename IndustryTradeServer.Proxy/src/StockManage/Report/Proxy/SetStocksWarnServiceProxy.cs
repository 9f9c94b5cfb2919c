/*
 * Proxy for stock warning limits that reads the current rows, sets warnup and warndown for one
 * ptypeid and ktypeid pair, and saves or imports rows given as xml text. Every call here is
 * asynchronous and reports its result through onSuccess.
 */
using Carpa.Net;
using Carpa.Collections;

namespace IndustryTradeServer.StockManage.Report.Proxy
{
    public class SetStocksWarnServiceProxy : PageServiceProxy
    {
        public SetStocksWarnServiceProxy()
            : base("IndustryTradeServer/IndustryTradeServer.StockManage.Report.SetStocksWarnService.ajax") { }

        public void GetDataFromDB( WebServiceSucceedEventHandler<System.Collections.IList> onSuccess )
        {
            base.Invoke<System.Collections.IList>("GetDataFromDB", new HashObject(), onSuccess, null);
        }

        public void SetStocksWarn( string ptypeid, string ktypeid, double warnup, double warndown, WebServiceSucceedEventHandler<int> onSuccess )
        {
            // The four values are packed in the same order as their keys, and warnup and warndown
            // are boxed as double in the object array.
            base.Invoke<int>("SetStocksWarn", new HashObject( new string[]{ "ptypeid","ktypeid","warnup","warndown" },new object[]{ ptypeid,ktypeid,warnup,warndown } ), onSuccess, null);
        }

        /// <summary>
        /// SaveData and ImportSafeQty take the same xml-string argument as in the part-warning
        /// proxy but target this service's path.
        /// </summary>
        public void SaveData( string xml, WebServiceSucceedEventHandler<System.Collections.IList> onSuccess )
        {
            base.Invoke<System.Collections.IList>("SaveData", new HashObject( new string[]{ "xml" },new object[]{ xml } ), onSuccess, null);
        }

        public void ImportSafeQty( string xml, WebServiceSucceedEventHandler<System.Collections.IList> onSuccess )
        {
            base.Invoke<System.Collections.IList>("ImportSafeQty", new HashObject( new string[]{ "xml" },new object[]{ xml } ), onSuccess, null);
        }
    }
}
