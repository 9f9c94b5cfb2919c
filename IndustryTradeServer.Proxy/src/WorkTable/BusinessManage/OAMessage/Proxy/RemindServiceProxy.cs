/*
 * Proxy for the Remind service with three handler-based calls. BindSub returns a non-generic
 * IList, StopTimingCall sends a call id and gets no typed result, and GetDataSource sends a param
 * object and gets an IHashObject back. Results reach the caller only through onSuccess, because
 * none of these calls has a direct-return form.
 */
using System.Collections;
using Carpa.Collections;
using Carpa.Net;
using System.Collections.Generic;

namespace IndustryTradeServer.WorkTable.BusinessManage.OAMessage.Proxy
{
    public class RemindServiceProxy : PageServiceProxy
    {
        public RemindServiceProxy() : base("IndustryTradeServer/IndustryTradeServer.WorkTable.BusinessManage.OAMessage.RemindService.ajax") { }

        /// <summary>
        /// (工作提醒)【绑定子页面】BindSub
        /// </summary>
        /// <param name="onSuccess">委托参数：IList类型。</param>
        public void BindSub(WebServiceSucceedEventHandler<IList> onSuccess)
        {
            this.Invoke<IList>("BindSub", new HashObject(), onSuccess);
        }

        /// <summary>
        /// (工作提醒)【底部滚动图片改变】StopTimingCall
        /// </summary>
        /// <param name="callId">参数：int类型。</param>
        /// <param name="onSuccess">委托参数：Object类型。</param>
        public void StopTimingCall(int callId, WebServiceSucceedEventHandler onSuccess)
        {
            // The int is keyed as "callId", which must match the name the server method reads.
            this.Invoke("StopTimingCall", new HashObject(new string[] { "callId" }, callId), onSuccess);
        }

        /// <summary>
        /// (工作提醒)【刷新显示页面】GetDataSource
        /// </summary>
        /// <param name="param">参数：IHashObject类型。</param>
        /// <param name="onSuccess">委托参数：IHashObject类型。</param>
        public void GetDataSource(IHashObject param, WebServiceSucceedEventHandler<IHashObject> onSuccess)
        {
            this.Invoke<IHashObject>("GetDataSource", new HashObject(new string[] { "param" }, param), onSuccess);
        }
    }
}
