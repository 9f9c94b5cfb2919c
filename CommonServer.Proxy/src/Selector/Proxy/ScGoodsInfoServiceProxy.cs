using Carpa.Collections;
using Carpa.Net;
using CommonServer.Selector.Proxy;
namespace CommonServer.Selector.Proxy
{
	///<summary>
	///商品
	///</summary>
	public class ScGoodsInfoServiceProxy : GoodsInfoServiceProxy
	{
		///<summary>
		///构造代理类
		///</summary>
		public ScGoodsInfoServiceProxy()
			:base("CommonServer/CommonServer.Selector.ScGoodsInfoService.ajax")
		{
		}
	}
}
