using System;
using System.Collections.Generic;
using Carpa.Net;
using System.Collections;
using Carpa.Collections;



namespace IndustryTradeServer.FAManage.BusinessManage.Proxy
{
    /// <summary>
    /// Proxy for mapping cash accounts to their equivalent accounts for cash-flow purposes.
    /// </summary>
    public class MoneyStreamEquivalentAtypeServiceProxy : Carpa.Net.PageServiceProxy
    {
        public MoneyStreamEquivalentAtypeServiceProxy()
            : base("IndustryTradeServer/IndustryTradeServer.FAManage.BusinessManage.MoneyStreamEquivalentAtypeService.ajax")
        {
        }
    
    	/// <summary> 
        /// 异步执行 服务方法。只要声明服务方法，会自动生成一个带有同样参数的同名方法。
        /// </summary>
        /// <param name="AParId">参数 AParId 的说明： 参数现金科目帐套Id</param>
        /// <param name="AAtypeXml">参数 AAtypeXml 的说明： 参数现金科目科目Xml字符</param>
        /// <param name="onSuccess">成功时的响应委托。</param>
        public void GetMoneyStreamEquivalentAtype(string AParId, string AAtypeXml, WebServiceSucceedEventHandler<System.Collections.IList> onSuccess)
        {
            // AAtypeXml travels as a plain string, so the caller must build the XML the server
            // expects; the proxy does not check it.
            base.Invoke<System.Collections.IList>("GetMoneyStreamEquivalentAtype",new HashObject(new String[]{"AParId","AAtypeXml"}, new Object[]{AParId,AAtypeXml}), onSuccess, null);
        }
        /// <summary> 
        /// 异步执行 服务方法。只要声明服务方法，会自动生成一个带有同样参数的同名方法。
        /// </summary>
        /// <param name="AParId">参数 AParId 的说明： 参数现金科目帐套Id</param>
        /// <param name="AAtypeXml">参数 AAtypeXml 的说明： 参数现金科目科目Xml字符</param>
        /// <returns>返回值的说明： 现金科目的对应科目，Atypeid，type列表</returns>
        /// <remarks> 异步方法将会被忽略。</remarks>
        public System.Collections.IList GetMoneyStreamEquivalentAtype(string AParId, string AAtypeXml)
        {
            // Blocking form of the same call; it returns the server's list directly instead of
            // handing it to a delegate.
            return base.Invoke<System.Collections.IList>("GetMoneyStreamEquivalentAtype",new HashObject(new String[]{"AParId","AAtypeXml"}, new Object[]{AParId,AAtypeXml}));
        }
        /// <summary> 
        /// 异步执行 服务方法。只要声明服务方法，会自动生成一个带有同样参数的同名方法。
        /// </summary>
        /// <param name="AMoneyId">参数 AMoneyId 的说明： 现金科目ID</param>
        /// <param name="ADirection">参数 ADirection 的说明： 方向</param>
        /// <param name="onSuccess">成功时的响应委托。</param>
        public void GetMoneyStreamSelData(int AMoneyId, string ADirection, WebServiceSucceedEventHandler<System.Collections.IList> onSuccess)
        {
            // AMoneyId is boxed as an int, so the server side must read it as an integer, not a
            // string.
            base.Invoke<System.Collections.IList>("GetMoneyStreamSelData",new HashObject(new String[]{"AMoneyId","ADirection"}, new Object[]{AMoneyId,ADirection}), onSuccess, null);
        }
        /// <summary> 
        /// 异步执行 服务方法。只要声明服务方法，会自动生成一个带有同样参数的同名方法。
        /// </summary>
        /// <param name="AMoneyId">参数 AMoneyId 的说明： 现金科目ID</param>
        /// <param name="ADirection">参数 ADirection 的说明： 方向</param>
        /// <returns>返回值的说明： 返回list字符串</returns>
        /// <remarks> 异步方法将会被忽略。</remarks>
        public System.Collections.IList GetMoneyStreamSelData(int AMoneyId, string ADirection)
        {
            // Blocking form; the key names and their order must stay the same as in the
            // asynchronous overload.
            return base.Invoke<System.Collections.IList>("GetMoneyStreamSelData",new HashObject(new String[]{"AMoneyId","ADirection"}, new Object[]{AMoneyId,ADirection}));
        }
        /// <summary> 
        /// 异步执行 服务方法。只要声明服务方法，会自动生成一个带有同样参数的同名方法。
        /// </summary>
        /// <param name="AMoneyId">参数 AMoneyId 的说明： 现金科目Id</param>
        /// <param name="ADirection">参数 ADirection 的说明： 方向</param>
        /// <param name="AAtypeXml">参数 AAtypeXml 的说明： 科目Xml</param>
        /// <param name="onSuccess">成功时的响应委托。</param>
        public void SaveMoneyStreamEquivalentAtype(int AMoneyId, string ADirection, string AAtypeXml, WebServiceSucceedEventHandler<System.Collections.IList> onSuccess)
        {
            // Key names "AMoneyId", "ADirection" and "AAtypeXml" are matched by name on the
            // server; renaming a C# parameter alone is safe, but changing a key string is not.
            base.Invoke<System.Collections.IList>("SaveMoneyStreamEquivalentAtype",new HashObject(new String[]{"AMoneyId","ADirection","AAtypeXml"}, new Object[]{AMoneyId,ADirection,AAtypeXml}), onSuccess, null);
        }
        /// <summary> 
        /// 异步执行 服务方法。只要声明服务方法，会自动生成一个带有同样参数的同名方法。
        /// </summary>
        /// <param name="AMoneyId">参数 AMoneyId 的说明： 现金科目Id</param>
        /// <param name="ADirection">参数 ADirection 的说明： 方向</param>
        /// <param name="AAtypeXml">参数 AAtypeXml 的说明： 科目Xml</param>
        /// <returns>返回值的说明： 错误提示</returns>
        /// <remarks> 异步方法将会被忽略。</remarks>
        public System.Collections.IList SaveMoneyStreamEquivalentAtype(int AMoneyId, string ADirection, string AAtypeXml)
        {
            // Per the doc comment, the returned list carries error messages, so an empty list can
            // mean the save had no errors.
            return base.Invoke<System.Collections.IList>("SaveMoneyStreamEquivalentAtype",new HashObject(new String[]{"AMoneyId","ADirection","AAtypeXml"}, new Object[]{AMoneyId,ADirection,AAtypeXml}));
        }
    	
    }
}
