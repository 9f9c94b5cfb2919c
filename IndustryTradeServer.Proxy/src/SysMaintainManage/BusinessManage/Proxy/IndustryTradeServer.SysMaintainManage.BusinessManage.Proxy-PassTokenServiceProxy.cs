/*
 * Client-side proxy for the authorization service. It forwards an authorization code to a rebind
 * check, and it sends a write request carrying several authorization fields, whose integer result
 * comes back through a callback. Each call packs its arguments into a HashObject built from a
 * names array and a matching values array, then passes the method name to Invoke.
 */
using System;
using Carpa.Collections;
using Carpa.Net;

namespace IndustryTradeServer.SysMaintainManage.BusinessManage.Proxy
{
    /// <summary>
    /// 授权管理
    /// </summary>
	public class PassTokenServiceProxy : PageServiceProxy
	{
		/// <summary>
		/// 授权管理
		/// </summary>
        public PassTokenServiceProxy()
            : base("IndustryTradeServer/IndustryTradeServer.SysMaintainManage.BusinessManage.PassTokenService.ajax")
			{}
		#region 检查是否能覆盖原来的授权。
		
		/// <summary>
		/// Callback form of the rebind check. The handler is the non-generic one, so no typed
		/// result reaches the caller.
		/// </summary>
		public void CheckReBind(string passCode, WebServiceSucceedEventHandler onSuccess)
		{
			string svcMethod = "CheckReBind";
			// The names array and the values array are paired by position, so passCode must stay
			// at the same index in both.
			string[] paramNames = { "passCode" };
			object[] paramValues = { passCode };
			this.Invoke(svcMethod, new HashObject(paramNames, paramValues), onSuccess, null);
		}

		/// <summary>
		/// Blocking form of the same check. It returns nothing, so the caller learns only that
		/// Invoke came back.
		/// </summary>
		public void CheckReBind(string passCode)
		{
			string svcMethod = "CheckReBind";
			string[] paramNames = { "passCode" };
			object[] paramValues = { passCode };
			this.Invoke(svcMethod, new HashObject(paramNames, paramValues));
		}
		#endregion
		#region 写数据
		
		/// <summary>
		/// Only a callback form exists. The five values are sent under the names in paramNames, and
		/// the server's int result is handed to onSuccess.
		/// </summary>
		public void WriteDate(Boolean aset, string etypeid, string passcode, int level, int passHave, WebServiceSucceedEventHandler<int> onSuccess)
		{
			string svcMethod = "WriteDate";
			// The order here must match paramValues exactly. Swapping level and passHave in one
			// array but not the other would send each value under the wrong name.
			string[] paramNames = { "aset", "etypeid", "passcode", "level", "passHave" };
			object[] paramValues = { aset, etypeid, passcode, level, passHave };
			this.Invoke<int>(svcMethod, new HashObject(paramNames, paramValues), onSuccess, null);
		}
		#endregion

	}
}
