//----------------------------------------------------------------------------------
// 生成类 CommonServer.Selector.Proxy.MSelectorServiceProxy.cs 。                                      
// 模板 PageServiceProxy.Silverlight.cs.
// 生成时间 2015-03-13 18:43:07.
// 如果此文件已经存在，默认不会覆盖。
//----------------------------------------------------------------------------------


using Carpa.Collections;
using Carpa.Net;

namespace CommonServer.Selector.Proxy
{
	/// <summary>
	/// 材料选择弹出框。
	/// </summary>
	public class MSelectorServiceProxy : BaseSelectorServiceProxy  // MSelectorServicePath
	{
		/// <summary>
		/// 实例化 MSelectorServiceProxy。
		/// </summary>
		public MSelectorServiceProxy()
			: base( "CommonServer/CommonServer.Selector.MSelectorService.ajax" )
		{
		
		}
	}
}
