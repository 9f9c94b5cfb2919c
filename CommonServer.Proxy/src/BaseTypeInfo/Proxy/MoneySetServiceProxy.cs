/*
 * Proxy for the MoneySetService endpoint given to the base constructor. Its one operation wraps
 * the caller's hash under the key "pram" and hands the bool result to the callback.
 */
using Carpa.Collections;
using Carpa.Net;

using CommonServer.BaseTypeInfo;

namespace CommonServer.BaseTypeInfo.Proxy
{
	///<summary>
	///币种货币汇率维护
	///</summary>
	public class MoneySetServiceProxy : PageServiceProxy
	{
		///<summary>
		///构造代理类
		///</summary>
		public MoneySetServiceProxy()
			:base("CommonServer/CommonServer.BaseTypeInfo.MoneySetService.ajax")
		{
		}
		public void DoMoneyOperator(IHashObject pram, WebServiceSucceedEventHandler<bool> onSuccess)
		{
			this.Invoke<bool>("DoMoneyOperator", new HashObject(new string[]{"pram"},new object[]{pram}),onSuccess);
		}
	}
}
