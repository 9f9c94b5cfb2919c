/*
 * Client proxy that sends an asynchronous Update call with a voucher id and type to the service at
 * the path below, and hands the bool result to a callback.
 */
using System;
using Carpa.Net;
using Carpa.Collections;

using CommonServer.Report.Proxy;

namespace IndustryTradeServer.CAManage.Report.Proxy
{
    public class DelayAccountReceivableServiceProxy : DetailReportParentServiceProxy
    {
        public DelayAccountReceivableServiceProxy()
            : base("IndustryTradeServer/IndustryTradeServer.CAManage.Report.DelayAccountReceivableService.ajax")
        {
        }
    
    	/// <summary> 
        /// 异步执行 服务方法。只要声明服务方法，会自动生成一个带有同样参数的同名方法。
        /// </summary>
        /// <param name="vchcode">参数 vchcode 的说明： 凭证Id</param>
        /// <param name="vchtype">参数 vchtype 的说明： 凭证类型</param>
        /// <param name="onSuccess">成功时的响应委托。</param>
        public void Update(int vchcode, int vchtype, WebServiceSucceedEventHandler<bool> onSuccess)
        {
            // Arguments are paired by position, so the name array and value array must keep the
            // same order and length. The call returns at once and the bool arrives only through
            // onSuccess; null is passed as the last argument.
            base.Invoke<bool>("Update",new HashObject(new String[]{"vchcode","vchtype"}, new Object[]{vchcode,vchtype}), onSuccess, null);
        }
    	
    }
}
