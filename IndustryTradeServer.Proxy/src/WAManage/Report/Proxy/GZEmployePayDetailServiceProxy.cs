/*
 * Stubs for an employee pay-detail report built on DetailReportParentServiceProxy. One call
 * fetches grid data for a set of query parameters, and another fetches the salary item list,
 * offered both with a handler and as a direct return.
 */
using System.Collections;
using Carpa.Collections;
using Carpa.Net;
using CommonServer.Report.Proxy;

namespace IndustryTradeServer.WAManage.Report.Proxy
{
    public class GZEmployePayDetailServiceProxy : DetailReportParentServiceProxy
    {
        public GZEmployePayDetailServiceProxy() : base("IndustryTradeServer/IndustryTradeServer.WAManage.Report.GZEmployePayDetailService.ajax") { }

        public void GetGridData(IHashObject queryParams, WebServiceSucceedEventHandler<IHashObject> onSuccess)
        {
            string st = "GetGridData";
            // The whole queryParams map travels as one value under the key queryParams, nested
            // inside the request map.
            string[] sn = { "queryParams" };
            object[] sv = { queryParams };
            Invoke<IHashObject>(st, new HashObject(sn, sv), onSuccess);
        }

        public void GetSalaryItemList(WebServiceSucceedEventHandler<IList> onSuccess)
        {
            Invoke<IList>("GetSalaryItemList", new HashObject(), onSuccess);
        }

        public IList GetSalaryItemList()
        {
            return Invoke<IList>("GetSalaryItemList", new HashObject());
        }
    }
}
