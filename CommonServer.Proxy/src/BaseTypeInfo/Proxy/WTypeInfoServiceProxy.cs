//----------------------------------------------------------------------------------
// 生成类 CommonServer.BaseTypeInfo.Proxy.WTypeInfoServiceProxy.cs 。                                      
// 模板 PageServiceProxy.Silverlight.cs.
// 生成时间 2015-03-06 15:30:32.
// 如果此文件已经存在，默认不会覆盖。
//----------------------------------------------------------------------------------


using Carpa.Collections;
using Carpa.Net;

namespace CommonServer.BaseTypeInfo.Proxy
{
	/// <summary>
	/// 仓库类型。
	/// </summary>
	public class WTypeInfoServiceProxy : BaseSimpleTypeInfoServiceProxy  // WTypeInfoServicePath
	{
		/// <summary>
		/// 实例化 WTypeInfoServiceProxy。
		/// </summary>
		public WTypeInfoServiceProxy()
			: base( "CommonServer/CommonServer.BaseTypeInfo.WTypeInfoService.ajax" )
		{
		
		}
	}
}
