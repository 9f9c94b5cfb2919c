/*
 * Client proxy for the reject notice query report: it keeps the detail report calls inherited from
 * its base and adds one call that sends a voucher code to the server's DelRejectNotice method.
 */
using Carpa.Collections;
using Carpa.Net;
using CommonServer.Report.Proxy;

namespace IndustryTradeServer.BuyManage.Report.Proxy
{
    public class RejectNoticeQueryServiceProxy : DetailReportParentServiceProxy
    {
        public RejectNoticeQueryServiceProxy() : base("IndustryTradeServer/IndustryTradeServer.BuyManage.Report.RejectNoticeQueryService.ajax") { }
        /// <summary>
        /// 删除退/拒收货通知单
        /// </summary>
        /// <param name="Vchcode">参数：int类型。</param>
        /// <param name="onSuccess">委托参数：Void类型</param>
        public void DelRejectNotice(int Vchcode, WebServiceSucceedEventHandler onSuccess)
        {
            // The key "Vchcode" pairs with the argument by position, and the non-generic handler
            // delivers no typed result.
            this.Invoke("DelRejectNotice", new HashObject(new string[] { "Vchcode" }, Vchcode), onSuccess);
        }
    }
}
