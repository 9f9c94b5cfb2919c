/*
 * Proxy for the OA messaging service: it fetches candidate receivers, unread messages and group
 * members, and sends a message. Every call has only a callback form. Lists come back as an untyped
 * IList, so callers cast the items themselves.
 */
using System.Collections;
using System.Collections.Generic;
using Carpa.Net;
using Carpa.Collections;

namespace CommonServer.OAMessage.Proxy
{
    public class SendMessageServiceProxy : PageServiceProxy
    {
        public SendMessageServiceProxy()
            : base("CommonServer/CommonServer.OAMessage.SendMessageService.ajax")
        {
        }

        /// <summary>
        /// 获取对方收件人
        /// </summary>
        /// <param name="receiver"></param>
        /// <param name="onSuccess"></param>
        public void GetReceiverList(string receiver, WebServiceSucceedEventHandler<IList> onSuccess)
        {
            // The receiver string is sent under "receiver"; the matching rows arrive through
            // onSuccess as an IList.
            this.Invoke<IList>("GetReceiverList", new HashObject(new string[] { "receiver" }, new object[] { receiver }), onSuccess, null);
        }

        /// <summary>
        /// 获得未读消息和事件
        /// </summary>
        /// <param name="onSuccess">WebServiceSucceedEventHandler</param>
        public void GetNoReadMessage(WebServiceSucceedEventHandler<IList> onSuccess)
        {
            // Sends an empty HashObject, since reading unread messages takes no arguments.
            this.Invoke<IList>("GetNoReadMessage", new HashObject(), onSuccess, null);
        }

        public void GetMemberList(string id, WebServiceSucceedEventHandler<IList> onSuccess)
        {
            this.Invoke<IList>("GetMemberList", new HashObject(new string[] { "id" }, new object[] { id }), onSuccess, null);
        }

        /// <summary>
        /// 发送OA消息
        /// </summary>
        /// <param name="receiver">IList</param>
        /// <param name="content">消息内容</param>
        /// <param name="vchcode">单据内码</param>
        /// <param name="vchtype">单据业务类型</param>
        /// <param name="onSuccess">WebServiceSucceedEventHandler</param>
        public void SendMessage(IList receiver, string content, int vchcode, int vchtype, byte[] msgImage, WebServiceSucceedEventHandler onSuccess)
        {
            // Five values are paired by position with their keys, including the receiver IList and
            // an optional image as a byte array under "msgImage". The non-generic Invoke is used,
            // so onSuccess gets no typed result.
            this.Invoke("SendMessage", new HashObject(new string[] { "receiver", "content", "vchcode", "vchtype", "msgImage" }, new object[] { receiver, content, vchcode, vchtype, msgImage }), onSuccess, null);
        }
    }
}
