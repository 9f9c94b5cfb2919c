/*
 * Proxy for a third analysis service built on MtypeAnalysisReportParentServiceProxy. It adds a
 * GetVendor lookup by level in callback and blocking forms, plus the shared GetMtypeAnalysisData
 * query.
 */
namespace IndustryTradeServer.FAManage.Report.MtypeAnalysis.Proxy
{
    using System.Collections.Generic;
    using Carpa.Net;
    using Carpa.Collections;


    public class VendorMtypeAnalysisServiceProxy : MtypeAnalysisReportParentServiceProxy
    {
        public VendorMtypeAnalysisServiceProxy()
            : base("IndustryTradeServer/IndustryTradeServer.FAManage.Report.MtypeAnalysis.VendorMtypeAnalysisService.ajax")
        {
        }

        /// <summary>
        /// Sends the level as a single int under the key level, and the list goes to onSuccess.
        /// </summary>
        public void GetVendor(int level, WebServiceSucceedEventHandler<System.Collections.IList> onSuccess)
        {
                    
            var param = new HashObject (new string[]{"level"}, level);
                
            Invoke<System.Collections.IList>("GetVendor", param, onSuccess);
        }
        /// <summary>
        /// Blocking form: it builds the same parameter object and returns the list from Invoke
        /// directly.
        /// </summary>
        public System.Collections.IList GetVendor(int level)
        {
                    
            var param = new HashObject (new string[]{"level"}, level);
                
            return Invoke<System.Collections.IList>("GetVendor", param);
        }
        public void GetMtypeAnalysisData(IHashObject queryParams,WebServiceSucceedEventHandler<System.Collections.IList> onSuccess)
        {
                          
            // The query object is wrapped under queryParams, just as in the two sibling analysis
            // proxies.
            Invoke<System.Collections.IList>("GetMtypeAnalysisData",  new HashObject (new string[]{"queryParams"}, queryParams), onSuccess);
        }
    }
}
