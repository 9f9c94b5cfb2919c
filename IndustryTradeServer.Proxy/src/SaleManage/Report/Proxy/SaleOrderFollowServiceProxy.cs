/*
 * Proxy for the sale order follow report service. It adds one call that wraps a caller-built
 * parameter object under a single key and sends it to the remote CreateTreeNode method.
 */
using CommonServer.Report.Proxy;
using Carpa.Collections;
using Carpa.Net;

namespace IndustryTradeServer.SaleManage.Report.Proxy
{
    public class SaleOrderFollowServiceProxy : DetailReportParentServiceProxy
    {
        public SaleOrderFollowServiceProxy()
            : base("IndustryTradeServer/IndustryTradeServer.SaleManage.Report.SaleOrderFollowService.ajax")
        { }

        public void CreateTreeNode(IHashObject Params, WebServiceSucceedEventHandler<IHashObject> onSuccess)
        {
            // The whole Params object is nested as one value under "Params", not spread into
            // separate keys.
            base.Invoke<IHashObject>("CreateTreeNode", new HashObject(new string[] { "Params" }, new object[] { Params }), onSuccess, null);
        }
    }
}
