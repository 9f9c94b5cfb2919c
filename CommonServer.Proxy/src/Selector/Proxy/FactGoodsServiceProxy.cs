//----------------------------------------------------------------------------------
// 生成类 CommonServer.Selector.Proxy.FactGoodsServiceProxy.cs 。                                      
// 模板 PageServiceProxy.Silverlight.cs.
// 生成时间 2015-03-13 19:09:16.
// 如果此文件已经存在，默认不会覆盖。
//----------------------------------------------------------------------------------


using Carpa.Collections;
using Carpa.Net;

namespace CommonServer.Selector.Proxy
{
	/// <summary>
	/// 工程零售弹出选货。
	/// </summary>
	public class FactGoodsServiceProxy : GoodsInfoServiceProxy  // FactGoodsServicePath
	{
		/// <summary>
		/// 实例化 FactGoodsServiceProxy。
		/// </summary>
		public FactGoodsServiceProxy()
			: base( "CommonServer/CommonServer.Selector.FactGoodsService.ajax" )
		{
		
		}
	}
}
