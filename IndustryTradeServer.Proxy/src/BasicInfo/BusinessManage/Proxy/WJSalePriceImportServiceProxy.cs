/*
 * Client-side wrapper for the sale-price import service. OpenFile sends the file name under the
 * key "openFileName" through the inherited Invoke and hands the IList result to onSuccess. It has
 * no returning overload.
 */
namespace IndustryTradeServer.BasicInfo.BusinessManage.Proxy
{
    using System.Collections;
    using Carpa.Collections;
    using Carpa.Net;

    public class WJSalePriceImportServiceProxy : PageServiceProxy
    {
        public WJSalePriceImportServiceProxy() : base("IndustryTradeServer/IndustryTradeServer.BasicInfo.BusinessManage.WJSalePriceImportService.ajax")
        {
        }

        public void OpenFile(string openFileName, WebServiceSucceedEventHandler<IList> onSuccess)
        {
            string methodName = "OpenFile";
            string[] names = new string[] { "openFileName" };
            object[] args = new object[] { openFileName };
            this.Invoke<IList>(methodName, new HashObject(names, args), onSuccess, null);
        }
    }
}
