/*
 * Proxy for a second analysis service with the same shape as the customer one. Only the path given
 * to the base constructor differs, so the same query object can be sent to either service.
 */
namespace IndustryTradeServer.FAManage.Report.MtypeAnalysis.Proxy
{
    using System.Collections.Generic;
    using Carpa.Net;
    using Carpa.Collections;


    public class MtypeVendorAnalysisServiceProxy : MtypeAnalysisReportParentServiceProxy
    {
        public MtypeVendorAnalysisServiceProxy()
            : base("IndustryTradeServer/IndustryTradeServer.FAManage.Report.MtypeAnalysis.MtypeVendorAnalysisService.ajax")
        {
        }

        public void GetMtypeAnalysisData(IHashObject queryParams, WebServiceSucceedEventHandler<System.Collections.IList> onSuccess)
        {
                          
            // The list result reaches the caller through onSuccess; there is no blocking overload.
            Invoke<System.Collections.IList>("GetMtypeAnalysisData",  new HashObject (new string[]{"queryParams"}, queryParams), onSuccess);
        }
    }
}
