/*
 * Client-side proxy for the month-end closing service. Most of its calls take no arguments and
 * return a string, bool or int; each comes as a callback form and a blocking form with the same
 * server method name. Some calls carry a function number or a configuration id and value. The
 * closing call FinalAccounts and the cost recalculation call AutoImproveBillChangePrice exist only
 * in callback form, returning an int and an IList respectively. No state is kept in the proxy, so
 * calls are independent and can be made in any order that the server allows.
 */
using System;
using System.Collections;
using System.Collections.Generic;
using Carpa.Collections;
using Carpa.Net;

namespace IndustryTradeServer.SysMaintainManage.BusinessManage.Proxy
{
    /// <summary>
    /// 月末结账
    /// </summary>
	public class MonthFinalSettleAccountsServiceProxy : PageServiceProxy
	{
		/// <summary>
		/// 月末结账
		/// </summary>
        public MonthFinalSettleAccountsServiceProxy()
            : base("IndustryTradeServer/IndustryTradeServer.SysMaintainManage.BusinessManage.MonthFinalSettleAccountsService.ajax")
			{}
		#region 获取当日的期间第一天

		/// <summary>
		/// No parameters are needed, so an empty HashObject is sent. The date arrives as a string
		/// in onSuccess, not as a DateTime, and any parsing is left to the caller.
		/// </summary>
		public void GetPeriodToStartDate(WebServiceSucceedEventHandler<string> onSuccess)
		{
			this.Invoke<string>("GetPeriodToStartDate", new HashObject(),
				onSuccess,
				null);
		}
		/// <summary>
		/// Blocking counterpart. It returns the date string straight from Invoke.
		/// </summary>
		public string GetPeriodToStartDate()
		{
			return this.Invoke<string>("GetPeriodToStartDate", new HashObject());
		}
		#endregion
		#region 从服务器获取当日的期间最后一天

		public void GetPeriodToEndDate(WebServiceSucceedEventHandler<string> onSuccess)
		{
			this.Invoke<string>("GetPeriodToEndDate", new HashObject(),
				onSuccess,
				null);
		}
		public string GetPeriodToEndDate()
		{
			return this.Invoke<string>("GetPeriodToEndDate", new HashObject());
		}
		#endregion
		#region 获取库存核算的权限

		/// <summary>
		/// Permission check with no arguments. The bool result goes to onSuccess.
		/// </summary>
		public void GetCostCaculateRight(WebServiceSucceedEventHandler<bool> onSuccess)
		{
			this.Invoke<bool>("GetCostCaculateRight", new HashObject(),
				onSuccess,
				null);
		}
		public bool GetCostCaculateRight()
		{
			return this.Invoke<bool>("GetCostCaculateRight", new HashObject());
		}
		#endregion
		#region 获取调拨单

		/// <summary>
		/// Like the other bill queries below, it returns a string rather than a list. Interpreting
		/// that string is up to the caller.
		/// </summary>
		public void GetAllotBill(WebServiceSucceedEventHandler<string> onSuccess)
		{
			this.Invoke<string>("GetAllotBill", new HashObject(),
				onSuccess,
				null);
		}
		public string GetAllotBill()
		{
			return this.Invoke<string>("GetAllotBill", new HashObject());
		}
		#endregion
		#region 获取代销单构建拆分单

		public void GetCommissionBill(WebServiceSucceedEventHandler<string> onSuccess)
		{
			this.Invoke<string>("GetCommissionBill", new HashObject(),
				onSuccess,
				null);
		}
		public string GetCommissionBill()
		{
			return this.Invoke<string>("GetCommissionBill", new HashObject());
		}
		#endregion
		#region 获取手工组合拆分单

		public void GetBuildSplitBill(WebServiceSucceedEventHandler<string> onSuccess)
		{
			this.Invoke<string>("GetBuildSplitBill", new HashObject(),
				onSuccess,
				null);
		}
		public string GetBuildSplitBill()
		{
			return this.Invoke<string>("GetBuildSplitBill", new HashObject());
		}
		#endregion
		#region 获取在途调拨进行账套期初处理

		public void GetInAllot(WebServiceSucceedEventHandler<string> onSuccess)
		{
			this.Invoke<string>("GetInAllot", new HashObject(),
				onSuccess,
				null);
		}
		public string GetInAllot()
		{
			return this.Invoke<string>("GetInAllot", new HashObject());
		}
		#endregion
		#region 获取在途单据

		/// <summary>
		/// The callback receives the server's string result. The blocking overload returns the same
		/// value.
		/// </summary>
		public void GetNoAuditing(WebServiceSucceedEventHandler<string> onSuccess)
		{
			this.Invoke<string>("GetNoAuditing", new HashObject(),
				onSuccess,
				null);
		}
		public string GetNoAuditing()
		{
			return this.Invoke<string>("GetNoAuditing", new HashObject());
		}
		#endregion
		#region 核查功能权限
		
		/// <summary>
		/// FuncNo is sent as the only named parameter, and the bool result is delivered to
		/// onSuccess.
		/// </summary>
		public void GetAuditingCenterRights(int FuncNo, WebServiceSucceedEventHandler<bool> onSuccess)
		{
			string svcMethod = "GetAuditingCenterRights";
			string[] paramNames = { "FuncNo" };
			object[] paramValues = { FuncNo };
			this.Invoke<bool>(svcMethod, new HashObject(paramNames, paramValues), onSuccess, null);
		}

		public bool GetAuditingCenterRights(int FuncNo)
		{
			string svcMethod = "GetAuditingCenterRights";
			string[] paramNames = { "FuncNo" };
			object[] paramValues = { FuncNo };
			return this.Invoke<bool>(svcMethod, new HashObject(paramNames, paramValues));
		}
		#endregion
		#region 取得明细过滤条件字符串
		
		/// <summary>
		/// Takes the same FuncNo argument as GetAuditingCenterRights but returns a string. Each of
		/// the two is a separate round trip to the server.
		/// </summary>
		public void GetDetailLimitString(int FuncNo, WebServiceSucceedEventHandler<string> onSuccess)
		{
			string svcMethod = "GetDetailLimitString";
			string[] paramNames = { "FuncNo" };
			object[] paramValues = { FuncNo };
			this.Invoke<string>(svcMethod, new HashObject(paramNames, paramValues), onSuccess, null);
		}

		public string GetDetailLimitString(int FuncNo)
		{
			string svcMethod = "GetDetailLimitString";
			string[] paramNames = { "FuncNo" };
			object[] paramValues = { FuncNo };
			return this.Invoke<string>(svcMethod, new HashObject(paramNames, paramValues));
		}
		#endregion
		#region 查询进销存期间是否已经结账
		
		/// <summary>
		/// The server's answer is an int rather than a bool, so the caller must interpret the
		/// returned number.
		/// </summary>
		public void GetCheckJxcCheckOut(WebServiceSucceedEventHandler<int> onSuccess)
		{
			this.Invoke<int>("GetCheckJxcCheckOut", new HashObject(),
				onSuccess,
				null);
		}
		public int GetCheckJxcCheckOut()
		{
			return this.Invoke<int>("GetCheckJxcCheckOut", new HashObject());
		}
		#endregion
		#region 设置系统配置
		
		/// <summary>
		/// Sends a configuration id with a bool value. Only the untyped success callback is raised,
		/// with no result.
		/// </summary>
		public void SetSysCon(int conId, Boolean value, WebServiceSucceedEventHandler onSuccess)
		{
			string svcMethod = "SetSysCon";
			string[] paramNames = { "conId", "value" };
			object[] paramValues = { conId, value };
			this.Invoke(svcMethod, new HashObject(paramNames, paramValues), onSuccess, null);
		}

		/// <summary>
		/// Blocking form of SetSysCon. It returns void after Invoke.
		/// </summary>
		public void SetSysCon(int conId, Boolean value)
		{
			string svcMethod = "SetSysCon";
			string[] paramNames = { "conId", "value" };
			object[] paramValues = { conId, value };
			this.Invoke(svcMethod, new HashObject(paramNames, paramValues));
		}
		#endregion

		#region 结账

		/// <summary>
		/// Only a callback form exists. The date is passed as a string, not a DateTime, and the int
		/// result goes to onSuccess.
		/// </summary>
		public void FinalAccounts(int nAutoBuildAllot, string dateTime, string svchcodestring, WebServiceSucceedEventHandler<int> onSuccess)
		{
			string svcMethod = "FinalAccounts";
			// The three names pair by index with paramValues. For example, (1, "d", "s") is sent
			// as nAutoBuildAllot→1, dateTime→"d", svchcodestring→"s".
			string[] paramNames = { "nAutoBuildAllot", "dateTime", "svchcodestring" };
			object[] paramValues = { nAutoBuildAllot, dateTime, svchcodestring };
			this.Invoke<int>(svcMethod, new HashObject(paramNames, paramValues), onSuccess, null);
		}
        #endregion

        #region 修改组合单重新核算成本
        /// <summary>
        /// Reuses the nAutoBuildAllot parameter name from FinalAccounts. The server's IList result
        /// is handed to onSuccess.
        /// </summary>
        public void AutoImproveBillChangePrice(int nAutoBuildAllot, WebServiceSucceedEventHandler<IList> onSuccess)
        {
            string svcMethod = "AutoImproveBillChangePrice";
            string[] paramNames = { "nAutoBuildAllot" };
            object[] paramValues = { nAutoBuildAllot };
            this.Invoke<IList>(svcMethod, new HashObject(paramNames, paramValues), onSuccess, null);
        }
        #endregion

    }
}
