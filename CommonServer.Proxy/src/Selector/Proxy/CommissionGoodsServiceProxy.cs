using Carpa.Collections;
using Carpa.Net;

namespace CommonServer.Selector.Proxy
{
	/// <summary>代理类:Selector.CommissionGoodsService</summary>
	/// <remarks>CommonServer.Selector.CommissionGoodsService.cs(类型:CommonServer.Selector.CommissionGoodsService)</remarks>
	public class CommissionGoodsServiceProxy : GoodsInfoServiceProxy
	{
		/// <summary>构造Selector.CommissionGoodsService代理实例</summary>
		public CommissionGoodsServiceProxy() : base("CommonServer/CommonServer.Selector.CommissionGoodsService.ajax") {}
	}
}
