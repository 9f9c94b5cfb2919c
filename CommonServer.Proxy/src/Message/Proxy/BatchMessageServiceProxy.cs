//----------------------------------------------------------------------------------
// 生成类 CommonServer.Message.Proxy.BatchMessageServiceProxy.cs 。                                      
// 模板 PageServiceProxy.Silverlight.cs.
// 生成时间 2015-03-17 09:58:45.
// 如果此文件已经存在，默认不会覆盖。
//----------------------------------------------------------------------------------


using Carpa.Collections;
using Carpa.Net;

namespace CommonServer.Message.Proxy
{
	/// <summary>
	/// 新问题显示。
	/// </summary>
	public class BatchMessageServiceProxy : PageServiceProxy  // BatchMessageServicePath
	{
		/// <summary>
		/// 实例化 BatchMessageServiceProxy。
		/// </summary>
		public BatchMessageServiceProxy()
			: base( "CommonServer/CommonServer.Message.BatchMessageService.ajax" )
		{
		
		}
	}
}
