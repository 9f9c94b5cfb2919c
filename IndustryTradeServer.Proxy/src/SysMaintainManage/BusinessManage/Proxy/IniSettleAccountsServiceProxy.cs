/*
 * Proxy for the initial settlement service. Each method sends an argumentless request by name to
 * the endpoint set in the constructor and delivers an int, bool, string or IList result, either to
 * an onSuccess handler or as a return value. The calls cover settlement status checks, the server
 * year, the accounting period and start date, a comparison list, the settlement run itself and a
 * permission check. The class keeps no state between these calls, so the order a page calls them
 * in is left to the caller.
 */
using System;
using Carpa.Net;
using System.Collections;
using Carpa.Collections;

namespace IndustryTradeServer.SysMaintainManage.BusinessManage.Proxy
{
	/// <summary>
	/// 初始化结转 的摘要说明
	/// </summary>
    public class IniSettleAccountsServiceProxy : PageServiceProxy
	{
		public IniSettleAccountsServiceProxy()
            : base("IndustryTradeServer/IndustryTradeServer.SysMaintainManage.BusinessManage.IniSettleAccountsService.ajax")
		{ }

		#region IsIniOverd 是否初始化结存
		/// <summary>
		/// 是否初始化结存
		/// </summary>
		public void IsIniOverd(WebServiceSucceedEventHandler<int> onSuccess)
		{
			// The result is an int rather than a bool, and its values are defined by the remote
			// IsIniOverd.
			Invoke<int>("IsIniOverd", new HashObject(), onSuccess);
		}

        /// <summary>
        /// 是否初始化结存
        /// </summary>
        public int IsIniOverd()
        {
            return Invoke<int>("IsIniOverd", new HashObject());
        }

		#endregion

		#region CheckFunction 检查功能
		/// <summary>
		/// 检查功能
		/// </summary>
		public void CheckFunction(WebServiceSucceedEventHandler<bool> onSuccess)
		{
			Invoke<bool>("CheckFunction", new HashObject(), onSuccess);
		}

		/// <summary>
		/// Boolean and bool are the same type, so this matches the result type of the handler
		/// overload.
		/// </summary>
		public Boolean CheckFunction()
		{
			return Invoke<Boolean>("CheckFunction", new HashObject());
		}
		#endregion


		#region GetCurrentYear 取服务器年份

		/// <summary>
		/// 取服务器年份
		/// </summary>
		public void GetCurrentYear(WebServiceSucceedEventHandler<string> onSuccess)
		{
			Invoke<string>("GetCurrentYear", new HashObject(), onSuccess);
		}
		/// <summary>
		/// The year comes back as a string, not a number, so callers must parse it before doing any
		/// arithmetic on it.
		/// </summary>
		public string GetCurrentYear()
		{
			return Invoke<string>("GetCurrentYear", new HashObject());
		}
		#endregion;



		#region GetPeriod 取会计日期按时期查询

		/// <summary>
		/// 取会计日期按时期查询
		/// </summary>
		public void GetPeriod(WebServiceSucceedEventHandler<string> onSuccess)
		{
			Invoke<string>("GetPeriod", new HashObject(), onSuccess);
		}
		public string GetPeriod()
		{
			return Invoke<string>("GetPeriod", new HashObject());
		}

		#endregion;

		#region IniCompare 初始化比较

		/// <summary>
		/// 初始化比较
		/// </summary>
		public void IniCompare(WebServiceSucceedEventHandler<IList> onSuccess)
		{
			Invoke<IList>("IniCompare", new HashObject(), onSuccess);
		}
		/// <summary>
		/// Returns the comparison rows as an untyped IList, so callers must know the row layout.
		/// </summary>
		public IList IniCompare()
		{
			return Invoke<IList>("IniCompare", new HashObject());
		}

		#endregion;


		#region CheckInitOver 初始化结束检查

		/// <summary>
		/// 初始化结束检查
		/// </summary>
		public void CheckInitOver(WebServiceSucceedEventHandler<int> onSuccess)
		{
			Invoke<int>("CheckInitOver", new HashObject(), onSuccess);
		}
        public int CheckInitOver()
		{
            return Invoke<int>("CheckInitOver", new HashObject());
		}
		#endregion

		#region IniSettleStock 初始石存结存生成
		/// <summary>
		/// Uses the non-generic handler because this call yields no result value here.
		/// </summary>
		public void IniSettleStock(WebServiceSucceedEventHandler onSuccess)
		{
			Invoke("IniSettleStock", new HashObject(), onSuccess);
		}

		public void IniSettleStock()
		{
			Invoke("IniSettleStock", new HashObject());
		}
		#endregion

		#region GetIniDate 取会计年 初始化启用日期

		/// <summary>
		/// 取会计年 初始化启用日期
		/// </summary>
		public void GetIniDate(WebServiceSucceedEventHandler<string> onSuccess)
		{
			Invoke<string>("GetIniDate", new HashObject(), onSuccess);
		}

		public string GetIniDate()
		{
			return Invoke<string>("GetIniDate", new HashObject());
		}

		#endregion

		#region GetLimits取会计年  用户权限

		/// <summary>
		/// 取会计年  用户权限
		/// </summary>
		public void GetLimits(WebServiceSucceedEventHandler<bool> onSuccess)
		{
			// Takes no user or year argument, and the bool comes back through onSuccess.
			Invoke<bool>("GetLimits", new HashObject(), onSuccess);

		}

		/// <summary>
		/// 取会计年  用户权限
		/// </summary>
		public bool GetLimits()
		{
			return Invoke<bool>("GetLimits", new HashObject());
		}

		#endregion


	}
}
