/*
 * Holds two proxies that differ in the service path each passes to its base constructor and in
 * what they add. The first adds nothing to MtypeAccountQueryParentServiceProxy. The second adds
 * GetDataSource in callback and returning forms, both sending one parameter object under the key
 * "param".
 */
using System.Collections;
using Carpa.Net;
using Carpa.Collections;

namespace IndustryTradeServer.FAManage.Report.AssReport.MtypeReport.Proxy
{
    public partial class MtypeVendorAccountQueryServiceProxy : MtypeAccountQueryParentServiceProxy
    {
        public MtypeVendorAccountQueryServiceProxy() : base("IndustryTradeServer/IndustryTradeServer.FAManage.Report.AssReport.MtypeReport.MtypeVendorAccountQueryService.ajax")
        {
        }

    }

    public partial class MtypeThreeColDetailServiceProxy : IndustryTradeServer.FAManage.Report.AssReport.Proxy.AssReportParentServiceProxy
    {
        public MtypeThreeColDetailServiceProxy() : base("IndustryTradeServer/IndustryTradeServer.FAManage.Report.AssReport.MtypeReport.MtypeThreeColDetailService.ajax")
        {
        }

        public void GetDataSource (Carpa.Collections.IHashObject param, WebServiceSucceedEventHandler<System.Collections.IList> onSuccess)
{
    Invoke<System.Collections.IList>("GetDataSource", new Carpa.Collections.HashObject(new string[]{"param"}, new object[]{param}), onSuccess, null);
}public System.Collections.IList GetDataSource (Carpa.Collections.IHashObject param)
{
    // Returns the IList obtained from Invoke, unlike the overload above, which passes it to
    // onSuccess.
    return Invoke<System.Collections.IList>("GetDataSource", new Carpa.Collections.HashObject(new string[]{"param"}, new object[]{param}));
}
    }
}
