/*
 * Proxy for the purchase invoice detail report that adds two callback-only queries to the
 * inherited detail-report members. GetGridData2 and GetGridData2Other build the same one-entry
 * HashObject around queryParams. They differ only in the method name handed to Invoke, so that
 * string alone decides which server operation runs.
 */
namespace IndustryTradeServer.BuyManage.Report.Proxy
{
    using CommonServer.Report.Proxy;
    using Carpa.Collections;
    using Carpa.Net;

    public class InvoiceBuyDetailServiceProxy : DetailReportParentServiceProxy
    {
        public InvoiceBuyDetailServiceProxy() : base("IndustryTradeServer/IndustryTradeServer.BuyManage.Report.InvoiceBuyDetailService.ajax")
        {
        }

        public void GetGridData2(IHashObject queryParams, WebServiceSucceedEventHandler<IHashObject> onSuccess)
        {
            string methodName = "GetGridData2";
            string[] names = new string[] { "queryParams" };
            object[] args = new object[] { queryParams };
            this.Invoke<IHashObject>(methodName, new HashObject(names, args), onSuccess, null);
        }

        public void GetGridData2Other(IHashObject queryParams, WebServiceSucceedEventHandler<IHashObject> onSuccess)
        {
            string methodName = "GetGridData2Other";
            string[] names = new string[] { "queryParams" };
            object[] args = new object[] { queryParams };
            this.Invoke<IHashObject>(methodName, new HashObject(names, args), onSuccess, null);
        }
    }
}
