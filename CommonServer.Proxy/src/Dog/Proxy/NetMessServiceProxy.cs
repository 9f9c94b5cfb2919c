//----------------------------------------------------------------------------------
// 生成类 CommonServer.Dog.Proxy.NetMessServiceProxy.cs 。                                      
// 模板 PageServiceProxy.Silverlight.cs.
// 生成时间 2015-03-12 15:33:52.
// 如果此文件已经存在，默认不会覆盖。
//----------------------------------------------------------------------------------


using Carpa.Collections;
using Carpa.Net;

namespace CommonServer.Dog.Proxy
{
	/// <summary>
	/// <see cref="Carpa.Dog.Message.NetMess"/> 的服务代理类。
	/// </summary>
	public class NetMessServiceProxy : PageServiceProxy  // NetMessServicePath
	{
		/// <summary>
		/// 实例化 NetMessServiceProxy。
		/// </summary>
		public NetMessServiceProxy()
			: base( "CommonServer/CommonServer.Dog.NetMessService.ajax" )
		{
		
		}
	}
}
