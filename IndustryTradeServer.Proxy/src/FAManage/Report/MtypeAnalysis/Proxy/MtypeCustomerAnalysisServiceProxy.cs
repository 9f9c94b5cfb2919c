/*
 * Client-side proxy for one remote analysis service. The constructor fixes the service path in the
 * base class, and GetMtypeAnalysisData wraps the caller's query object under one key and passes it
 * to the inherited Invoke with a callback for the list result.
 */
namespace IndustryTradeServer.FAManage.Report.MtypeAnalysis.Proxy
{
    using System.Collections.Generic;
    using Carpa.Net;
    using Carpa.Collections;


    public class MtypeCustomerAnalysisServiceProxy : MtypeAnalysisReportParentServiceProxy
    {
        public MtypeCustomerAnalysisServiceProxy()
            : base("IndustryTradeServer/IndustryTradeServer.FAManage.Report.MtypeAnalysis.MtypeCustomerAnalysisService.ajax")
        {
        }

        public void GetMtypeAnalysisData(IHashObject queryParams, WebServiceSucceedEventHandler<System.Collections.IList> onSuccess)
        {
                          
            // The whole query object is nested under the key queryParams; it is not spread into
            // separate keys.
            Invoke<System.Collections.IList>("GetMtypeAnalysisData",  new HashObject (new string[]{"queryParams"}, queryParams), onSuccess);
        }
    }
}
