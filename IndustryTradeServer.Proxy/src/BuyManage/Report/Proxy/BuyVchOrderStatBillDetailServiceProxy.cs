/*
 * Binds the purchase order statistics bill detail proxy to its .ajax path; every operation comes
 * from DetailReportParentServiceProxy.
 */
using Carpa.Collections;
using Carpa.Net;
using CommonServer.Report.Proxy;

namespace IndustryTradeServer.BuyManage.Report.Proxy {
    /// <summary>
    /// 采购订单统计单据明细业务代理类
    /// </summary>
    public class BuyVchOrderStatBillDetailServiceProxy : DetailReportParentServiceProxy {
		public BuyVchOrderStatBillDetailServiceProxy() : base ("IndustryTradeServer/IndustryTradeServer.BuyManage.Report.BuyVchOrderStatBillDetailService.ajax"){}
    }
}
