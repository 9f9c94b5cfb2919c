/*
 * Two client-side proxies for SystemInfo services. The first adds nothing to its base beyond its
 * service address. The second sends a password to the server and returns the server's int result
 * through a callback.
 */
using Carpa.Collections;
using Carpa.Net;

namespace IndustryTradeServer.SystemInfo.Proxy
{
	/// <summary>
	/// 测试服务
	/// </summary>
	public class PreviewAtypeServiceProxy : PageServiceProxy
	{
		/// <summary>
		/// 测试服务
		/// </summary>
        public PreviewAtypeServiceProxy()
            : base("IndustryTradeServer/IndustryTradeServer.SystemInfo.PreviewAtypeService.ajax")
			{}
	}
	
	/// <summary>
	/// 用户登录方法
	/// </summary>
	public class LockSoftWareServiceProxy : PageServiceProxy
	{
		/// <summary>
		/// 用户登录方法
		/// </summary>
        public LockSoftWareServiceProxy()
            : base("IndustryTradeServer/IndustryTradeServer.SystemInfo.LockSoftWareService.ajax")
			{}
		#region 检查是否正确
		
		/// <summary>
		/// Only a callback form exists. The password is sent under the name "password", and the int
		/// the server returns is passed to onSuccess.
		/// </summary>
		public void CheckPsw(string password, WebServiceSucceedEventHandler<int> onSuccess)
		{
			string svcMethod = "CheckPsw";
			// There is a single entry, so the HashObject maps "password" to the argument as given.
			string[] paramNames = { "password" };
			object[] paramValues = { password };
			this.Invoke<int>(svcMethod, new HashObject(paramNames, paramValues), onSuccess, null);
		}
		#endregion
	}
}
