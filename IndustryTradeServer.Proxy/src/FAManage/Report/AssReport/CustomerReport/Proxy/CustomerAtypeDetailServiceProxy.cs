/*
 * Forwards GetDataSource calls to the remote service whose path the constructor passes to the base
 * class. It comes in two forms with the same request: one hands the IList result to a callback,
 * and the other returns it.
 */
using System.Collections;
using Carpa.Net;
using Carpa.Collections;

namespace IndustryTradeServer.FAManage.Report.AssReport.CustomerReport.Proxy
{
    public partial class CustomerAtypeDetailServiceProxy : IndustryTradeServer.FAManage.Report.AssReport.Proxy.AssReportParentServiceProxy
    {
        public CustomerAtypeDetailServiceProxy() : base("IndustryTradeServer/IndustryTradeServer.FAManage.Report.AssReport.CustomerReport.CustomerAtypeDetailService.ajax")
        {
        }

        public void GetDataSource (Carpa.Collections.IHashObject param, WebServiceSucceedEventHandler<System.Collections.IList> onSuccess)
{
    // Wraps param under the single key "param". The key is a literal, so renaming the C# parameter
    // does not change what is sent.
    Invoke<System.Collections.IList>("GetDataSource", new Carpa.Collections.HashObject(new string[]{"param"}, new object[]{param}), onSuccess, null);
}public System.Collections.IList GetDataSource (Carpa.Collections.IHashObject param)
{
    return Invoke<System.Collections.IList>("GetDataSource", new Carpa.Collections.HashObject(new string[]{"param"}, new object[]{param}));
}
    }
}
