/*
 * Binds AtypeAnalysisConditionParentServiceProxy to the vendor analysis condition service address,
 * adding no members of its own.
 */
using System.Windows;
using System.Windows.Browser;
using Carpa.Collections;
using Carpa.Net;

namespace IndustryTradeServer.FAManage.Report.AtypeAnalysis.Proxy
{
    public class AtypeVendorAnalysisConditionServiceProxy : AtypeAnalysisConditionParentServiceProxy
    {
        public AtypeVendorAnalysisConditionServiceProxy()
            : base( "IndustryTradeServer/IndustryTradeServer.FAManage.Report.AtypeAnalysis.AtypeVendorAnalysisConditionService.ajax" )
        {}
    }
}
