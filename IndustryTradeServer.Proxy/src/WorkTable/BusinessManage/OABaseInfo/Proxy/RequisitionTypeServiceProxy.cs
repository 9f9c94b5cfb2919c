/*
 * Proxy exposing one asynchronous remote method, DelRequisitionType, which sends a caller-built
 * map and signals completion through a callback that carries no result.
 */
using System;
using Carpa.Net;
using Carpa.Collections;



namespace IndustryTradeServer.WorkTable.BusinessManage.OABaseInfo.Proxy
{
    public class RequisitionTypeServiceProxy : Carpa.Net.PageServiceProxy
    {
        public RequisitionTypeServiceProxy()
            : base("IndustryTradeServer/IndustryTradeServer.WorkTable.BusinessManage.OABaseInfo.RequisitionTypeService.ajax")
        {
        }
    
    	/// <summary> 
        /// 异步执行 服务方法。只要声明服务方法，会自动生成一个带有同样参数的同名方法。
        /// </summary>
        /// <param name="param">参数 param 的说明： 传入参数列表</param>
        /// <param name="onSuccess">成功时的响应委托。</param>
        public void DelRequisitionType(Carpa.Collections.IHashObject param, WebServiceSucceedEventHandler onSuccess)
        {
            // The whole map goes under the key param, and there is no direct overload, so callers
            // must use the callback.
            base.Invoke("DelRequisitionType",new HashObject(new String[]{"param"}, new Object[]{param}), onSuccess, null);
        }
    	
    }
}
