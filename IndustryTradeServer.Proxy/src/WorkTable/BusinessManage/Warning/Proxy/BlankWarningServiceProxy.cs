/*
 * Proxy that fetches a column list from the warning service path, keyed by an int treetype, in
 * both callback and direct forms. Because it derives from BaseWarningParentServiceProxy, whatever
 * members that base defines are available on it as well.
 */
using System;
using System.Collections.Generic;
using Carpa.Net;
using System.Collections;
using Carpa.Collections;

using CommonServer;

namespace IndustryTradeServer.WorkTable.BusinessManage.Warning.Proxy
{
    public class BlankWarningServiceProxy : BaseWarningParentServiceProxy
    {
        public BlankWarningServiceProxy()
            : base("IndustryTradeServer/IndustryTradeServer.WorkTable.BusinessManage.Warning.BlankWarningService.ajax")
        {
        }
    
    	/// <summary> 
        /// 异步执行 服务方法。只要声明服务方法，会自动生成一个带有同样参数的同名方法。
        /// </summary>
        /// <param name="treetype">参数 treetype 的说明： 插件类型</param>
        /// <param name="onSuccess">成功时的响应委托。</param>
        public void GetColumns(int treetype, WebServiceSucceedEventHandler<System.Collections.IList> onSuccess)
        {
            // treetype is boxed into the object array and sent under the key treetype, and the
            // list comes back through onSuccess.
            base.Invoke<System.Collections.IList>("GetColumns",new HashObject(new String[]{"treetype"}, new Object[]{treetype}), onSuccess, null);
        }
        /// <summary> 
        /// 异步执行 服务方法。只要声明服务方法，会自动生成一个带有同样参数的同名方法。
        /// </summary>
        /// <param name="treetype">参数 treetype 的说明： 插件类型</param>
        /// <returns>返回值的说明： 字段列表</returns>
        /// <remarks> 异步方法将会被忽略。</remarks>
        public System.Collections.IList GetColumns(int treetype)
        {
            // Direct form: builds the same map and returns the list to the caller instead of
            // calling back.
            return base.Invoke<System.Collections.IList>("GetColumns",new HashObject(new String[]{"treetype"}, new Object[]{treetype}));
        }
    	
    }
}
