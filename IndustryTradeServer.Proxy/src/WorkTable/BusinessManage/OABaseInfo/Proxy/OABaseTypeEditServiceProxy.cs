/*
 * Proxy with two remote methods, AddType and UpdateType, each taking one IHashObject and
 * signalling completion through a callback that carries no result. Both wrap the caller's map
 * under a single key named param, so the whole map travels as one argument.
 */
using System;
using Carpa.Net;
using Carpa.Collections;



namespace IndustryTradeServer.WorkTable.BusinessManage.OABaseInfo.Proxy
{
    public class OABaseTypeEditServiceProxy : Carpa.Net.PageServiceProxy
    {
        public OABaseTypeEditServiceProxy()
            : base("IndustryTradeServer/IndustryTradeServer.WorkTable.BusinessManage.OABaseInfo.OABaseTypeEditService.ajax")
        {
        }
    
    	/// <summary> 
        /// 异步执行 服务方法。只要声明服务方法，会自动生成一个带有同样参数的同名方法。
        /// </summary>
        /// <param name="param">参数 param 的说明： 参数表</param>
        /// <param name="onSuccess">成功时的响应委托。</param>
        public void AddType(Carpa.Collections.IHashObject param, WebServiceSucceedEventHandler onSuccess)
        {
            // The caller's map is nested inside a new map rather than sent as the top-level
            // arguments.
            base.Invoke("AddType",new HashObject(new String[]{"param"}, new Object[]{param}), onSuccess, null);
        }
        /// <summary> 
        /// 异步执行 服务方法。只要声明服务方法，会自动生成一个带有同样参数的同名方法。
        /// </summary>
        /// <param name="param">参数 param 的说明： typeid,typename,typecode</param>
        /// <param name="onSuccess">成功时的响应委托。</param>
        public void UpdateType(Carpa.Collections.IHashObject param, WebServiceSucceedEventHandler onSuccess)
        {
            // Only the method name differs from AddType; both send the same shape of request.
            base.Invoke("UpdateType",new HashObject(new String[]{"param"}, new Object[]{param}), onSuccess, null);
        }
    	
    }
}
