/*
 * Defines two proxies, each fixing its service path in the constructor. One forwards a parameter
 * object through GetDataSource. The other adds CheckAtypeAsstacnt, which sends an atypeId string
 * and receives a bool. Each remote call exists twice, once reporting its result to a
 * WebServiceSucceedEventHandler and once returning it.
 */
using System.Collections;
using Carpa.Net;
using Carpa.Collections;

namespace IndustryTradeServer.FAManage.Report.AssReport.VendorReport.Proxy
{
    public partial class VendorThreeColBalanceServiceProxy : IndustryTradeServer.FAManage.Report.AssReport.Proxy.AssReportParentServiceProxy
    {
        public VendorThreeColBalanceServiceProxy() : base("IndustryTradeServer/IndustryTradeServer.FAManage.Report.AssReport.VendorReport.VendorThreeColBalanceService.ajax")
        {
        }

        public void GetDataSource (Carpa.Collections.IHashObject param, WebServiceSucceedEventHandler<System.Collections.IList> onSuccess)
{
    Invoke<System.Collections.IList>("GetDataSource", new Carpa.Collections.HashObject(new string[]{"param"}, new object[]{param}), onSuccess, null);
}public System.Collections.IList GetDataSource (Carpa.Collections.IHashObject param)
{
    // Sends the same request as the callback overload above; only the way the result comes back
    // differs.
    return Invoke<System.Collections.IList>("GetDataSource", new Carpa.Collections.HashObject(new string[]{"param"}, new object[]{param}));
}
    }

    public partial class AtypeVendorBalanceQueryServiceProxy : IndustryTradeServer.FAManage.Report.AssReport.Proxy.AssReportQueryParentServiceProxy
    {
        public AtypeVendorBalanceQueryServiceProxy() : base("IndustryTradeServer/IndustryTradeServer.FAManage.Report.AssReport.VendorReport.AtypeVendorBalanceQueryService.ajax")
        {
        }

        /// <summary>
/// 判断所选科目集是否有供应商核算科目
/// </summary>
public void CheckAtypeAsstacnt (string atypeId, WebServiceSucceedEventHandler<bool> onSuccess)
{
    // The atypeId string goes out as-is under the key "atypeId". No null or empty check happens
    // here, so such values reach the remote call unchanged.
    Invoke<bool>("CheckAtypeAsstacnt", new Carpa.Collections.HashObject(new string[]{"atypeId"}, new object[]{atypeId}), onSuccess, null);
}public bool CheckAtypeAsstacnt (string atypeId)
{
    return Invoke<bool>("CheckAtypeAsstacnt", new Carpa.Collections.HashObject(new string[]{"atypeId"}, new object[]{atypeId}));
}
    }
}
