/*
 * Proxy for the CurrentGoodsStockService endpoint. NeedShowSumQty takes no arguments and returns a
 * bool either directly or through a callback. GetData forwards a query hash and delivers an IList
 * only through a callback.
 */
using System.Collections.Generic;
using System.Collections;
using Carpa.Collections;
using Carpa.Net;

using CommonServer.CommonBox;

namespace CommonServer.CommonBox.Proxy
{
	///<summary>
	///当前商品库存
	///</summary>
	public class CurrentGoodsStockServiceProxy : PageServiceProxy
	{
		///<summary>
		///构造代理类
		///</summary>
		public CurrentGoodsStockServiceProxy()
			:base("CommonServer/CommonServer.CommonBox.CurrentGoodsStockService.ajax")
		{
		}
		public void NeedShowSumQty(WebServiceSucceedEventHandler<bool> onSuccess)
		{
			// An empty HashObject is sent because the call has no parameters.
			this.Invoke<bool>("NeedShowSumQty", new HashObject(),onSuccess);
		}
		public bool NeedShowSumQty()
		{
			return this.Invoke<bool>("NeedShowSumQty", new HashObject());
		}
		public void GetData(IHashObject queryParams, WebServiceSucceedEventHandler<IList> onSuccess)
		{
			this.Invoke<IList>("GetData", new HashObject(new string[]{"queryParams"},new object[]{queryParams}),onSuccess);
		}
	}
}
