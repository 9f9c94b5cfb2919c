/*
 * Client proxy with two remote methods, each in a callback form and a direct form. Delete sends a
 * single number string and returns nothing; LoadDataAfterEdit sends no arguments and yields an
 * IList. The two forms of each method build identical argument maps, so any change to a parameter
 * name has to be made in both to keep them in step.
 */
using System;
using System.Collections.Generic;
using Carpa.Net;
using System.Collections;
using Carpa.Collections;



namespace IndustryTradeServer.FAManage.BusinessManage.OftenVoucherService.Proxy
{
    public class OftenVoucherServiceProxy : Carpa.Net.PageServiceProxy
    {
        /// <summary>
        /// Every call made through this proxy goes to the service at this path.
        /// </summary>
        public OftenVoucherServiceProxy()
            : base("IndustryTradeServer/IndustryTradeServer.FAManage.BusinessManage.OftenVoucherService.OftenVoucherService.ajax")
        {
        }
    
    	/// <summary> 
        /// 异步执行 服务方法。只要声明服务方法，会自动生成一个带有同样参数的同名方法。
        /// </summary>
        /// <param name="number">参数 number 的说明： 凭证种类</param>
        /// <param name="onSuccess">成功时的响应委托。</param>
        public void Delete(string number, WebServiceSucceedEventHandler onSuccess)
        {
            // The non-generic callback is used, so onSuccess receives no result value.
            base.Invoke("Delete",new HashObject(new String[]{"number"}, new Object[]{number}), onSuccess, null);
        }
        /// <summary> 
        /// 异步执行 服务方法。只要声明服务方法，会自动生成一个带有同样参数的同名方法。
        /// </summary>
        /// <param name="number">参数 number 的说明： 凭证种类</param>
        /// <remarks> 异步方法将会被忽略。</remarks>
        public void Delete(string number)
        {
            // Direct form of Delete: the same single-key map, but with no callback and no return
            // value.
            base.Invoke("Delete",new HashObject(new String[]{"number"}, new Object[]{number}));
        }
        
        /// <summary> 
        /// 异步执行 服务方法。只要声明服务方法，会自动生成一个带有同样参数的同名方法。
        /// </summary>
        /// <param name="onSuccess">成功时的响应委托。</param>
        public void LoadDataAfterEdit(WebServiceSucceedEventHandler<System.Collections.IList> onSuccess)
        {
            // No arguments are sent, and the list arrives only through onSuccess.
            base.Invoke<System.Collections.IList>("LoadDataAfterEdit", new HashObject(), onSuccess, null);
        }
        /// <summary> 
        /// 异步执行 服务方法。只要声明服务方法，会自动生成一个带有同样参数的同名方法。
        /// </summary>
        /// <returns>返回值的说明： 读取数据后编辑</returns>
        /// <remarks> 异步方法将会被忽略。</remarks>
        public System.Collections.IList LoadDataAfterEdit()
        {
            // Returns the list straight to the caller.
            return base.Invoke<System.Collections.IList>("LoadDataAfterEdit",new HashObject());
        }
    	
    }
}
