//----------------------------------------------------------------------------------
// 生成类 CommonServer.SystemAccount.Proxy.UpdateSystemAccountServiceProxy.cs 。                                      
// 模板 PageServiceProxy.Silverlight.cs.
// 生成时间 2015-03-16 16:26:05.
// 如果此文件已经存在，默认不会覆盖。
//----------------------------------------------------------------------------------


using Carpa.Collections;
using Carpa.Net;

namespace CommonServer.SystemAccount.Proxy
{
	/// <summary>
	/// 通用计算检验过程的一些判断。
	/// </summary>
	public class UpdateSystemAccountServiceProxy : PageServiceProxy  // UpdateSystemAccountServicePath
	{
		/// <summary>
		/// 实例化 UpdateSystemAccountServiceProxy。
		/// </summary>
		public UpdateSystemAccountServiceProxy()
			: base( "CommonServer/CommonServer.SystemAccount.UpdateSystemAccountService.ajax" )
		{
		
		}
	}
}
