/*
 * Proxy for one remote method, GetSysValue, in two forms: an asynchronous one that delivers the
 * string to a callback and a direct one that returns it.
 */
using Carpa.Net;
using Carpa.Collections;



namespace IndustryTradeServer.FAManage.Analysis.Proxy
{
    public class AnalyseComFuncServiceProxy : Carpa.Net.PageServiceProxy
    {
        public AnalyseComFuncServiceProxy()
            : base("IndustryTradeServer/IndustryTradeServer.FAManage.Analysis.AnalyseComFuncService.ajax")
        {
        }
    
    	/// <summary> 
        /// 异步执行 服务方法。只要声明服务方法，会自动生成一个带有同样参数的同名方法。
        /// </summary>
        /// <param name="onSuccess">成功时的响应委托。</param>
        public void GetSysValue(WebServiceSucceedEventHandler<string> onSuccess)
        {
            // An empty HashObject is sent because this method takes no arguments.
            base.Invoke<string>("GetSysValue", new HashObject(), onSuccess, null);
        }
        /// <summary> 
        /// 异步执行 服务方法。只要声明服务方法，会自动生成一个带有同样参数的同名方法。
        /// </summary>
        /// <returns>返回值的说明： 返回列表</returns>
        /// <remarks> 异步方法将会被忽略。</remarks>
        public string GetSysValue()
        {
            // Direct form: the caller receives the string as the return value instead of supplying
            // a callback.
            return base.Invoke<string>("GetSysValue",new HashObject());
        }
    	
    }
}
