/*
 * Sends GetDataSource requests to the service path fixed in the constructor. One overload delivers
 * the IList to onSuccess and the other returns it; both send an identical one-entry HashObject.
 */
using System.Collections;
using Carpa.Net;
using Carpa.Collections;

namespace IndustryTradeServer.FAManage.Report.AssReport.EmployeeReport.Proxy
{
    public partial class EmployeeAtypeDetailServiceProxy : IndustryTradeServer.FAManage.Report.AssReport.Proxy.AssReportParentServiceProxy
    {
        public EmployeeAtypeDetailServiceProxy() : base("IndustryTradeServer/IndustryTradeServer.FAManage.Report.AssReport.EmployeeReport.EmployeeAtypeDetailService.ajax")
        {
        }

        public void GetDataSource (Carpa.Collections.IHashObject param, WebServiceSucceedEventHandler<System.Collections.IList> onSuccess)
{
    // The literal "GetDataSource", not the C# method name, names the remote call, so renaming this
    // method leaves the request unchanged.
    Invoke<System.Collections.IList>("GetDataSource", new Carpa.Collections.HashObject(new string[]{"param"}, new object[]{param}), onSuccess, null);
}
        public System.Collections.IList GetDataSource (Carpa.Collections.IHashObject param)
{
    return Invoke<System.Collections.IList>("GetDataSource", new Carpa.Collections.HashObject(new string[]{"param"}, new object[]{param}));
}
    }
}
