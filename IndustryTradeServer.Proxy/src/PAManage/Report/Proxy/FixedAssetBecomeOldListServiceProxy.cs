/*
 * Proxy bound to the FixedAssetBecomeOldListService path that declares no methods of its own, so
 * every call comes from FixedAssetBaseServiceProxy.
 */
using Carpa.Collections;
using Carpa.Net;
namespace IndustryTradeServer.PAManage.Report.Proxy {
    public class FixedAssetBecomeOldListServiceProxy : IndustryTradeServer.PAManage.BusinessManage.Proxy.FixedAssetBaseServiceProxy {
         public FixedAssetBecomeOldListServiceProxy()
        : base("IndustryTradeServer/IndustryTradeServer.PAManage.Report.FixedAssetBecomeOldListService.ajax") {
        }
    }
}
