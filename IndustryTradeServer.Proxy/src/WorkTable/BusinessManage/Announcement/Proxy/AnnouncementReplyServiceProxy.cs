/*
 * Proxy for the AnnouncementReply service with a single Reply call in two forms: one takes an
 * onSuccess handler and one has no handler.
 */
using Carpa.Collections;
using Carpa.Net;

namespace IndustryTradeServer.WorkTable.BusinessManage.Announcement.Proxy
{
    public class AnnouncementReplyServiceProxy : PageServiceProxy
    {
        public AnnouncementReplyServiceProxy() : base("IndustryTradeServer/IndustryTradeServer.WorkTable.BusinessManage.Announcement.AnnouncementReplyService.ajax") { }

        /// <summary>
        /// 回复服务
        /// </summary>
        /// <param name="param">参数：IHashObject类型。</param>
        /// <param name="onSuccess">委托参数：Object类型。</param>
        public void Reply(IHashObject param, WebServiceSucceedEventHandler onSuccess)
        {
            this.Invoke("Reply", new HashObject(new string[] { "param" }, param), onSuccess);
        }
        public void Reply(IHashObject param)
        {
            // No handler is passed here, so nothing in this overload receives a result from the
            // call.
            this.Invoke("Reply", new HashObject(new string[] { "param" }, param));
        }
    }
}
