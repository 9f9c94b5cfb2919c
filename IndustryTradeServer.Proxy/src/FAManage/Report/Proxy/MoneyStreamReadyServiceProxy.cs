/*
 * Proxy for the money-stream service. It loads grid rows, fetches audit detail for a voucher code,
 * sends a lock flag, and asks whether a voucher's cash flow is locked. Each of the four operations
 * has a callback overload and a direct-return overload that share one operation name and one key
 * set. The proxy holds no state of its own, since every call builds a fresh HashObject.
 */
using Carpa.Net;
using System.Collections;
using Carpa.Collections;
using IndustryTradeServer.FAManage.Common.Proxy;

namespace IndustryTradeServer.FAManage.Report.Proxy
{
	/// <summary>
	/// MoneyStreamReadyServiceProxy。<br/>
	/// </summary>
	public class MoneyStreamReadyServiceProxy : FAManageServiceProxy
	{
		/// <summary>
		/// MoneyStreamReadyServiceProxy 的构造器。
		/// </summary>
		public MoneyStreamReadyServiceProxy() : base("IndustryTradeServer/IndustryTradeServer.FAManage.Report.MoneyStreamReadyService.ajax")
		{
		}

		#region LoadGridData

		/// <summary>
		/// LoadGridData。
		/// </summary>
		/// <param name="hashObject">"采用哈稀表动态传参数"。</param>
		public void LoadGridData(IHashObject hashObject, WebServiceSucceedEventHandler<IList> onSuccess)
		{
			// All grid filters travel inside one hash object, which is itself nested under the key
			// "hashObject", so the service receives a wrapper with a single entry rather than the
			// filters at the top level.
			this.Invoke("LoadGridData", new HashObject(new string[]{"hashObject"}, hashObject), onSuccess, null);
		}

		/// <summary>
		/// LoadGridData。
		/// </summary>
		/// <param name="hashObject">"采用哈稀表动态传参数"。</param>
		public IList LoadGridData(IHashObject hashObject)
		{
			// Same nesting as the callback form, with the rows returned directly.
			return this.Invoke<IList>("LoadGridData", new HashObject(new string[]{"hashObject"}, hashObject));
		}

		#endregion LoadGridData

		#region GetAuditDetail

		/// <summary>
		/// GetAuditDetail。
		/// </summary>
		/// <param name="nVchcode">"字头编号"。</param>
		public void GetAuditDetail(int nVchcode, WebServiceSucceedEventHandler<IList> onSuccess)
		{
			// The voucher code goes under the key "nVchcode"; the key string and the C# parameter
			// name are separate, so renaming one leaves the other unchanged.
			this.Invoke("GetAuditDetail", new HashObject(new string[]{"nVchcode"}, nVchcode), onSuccess, null);
		}

		/// <summary>
		/// GetAuditDetail。
		/// </summary>
		/// <param name="nVchcode">"字头编号"。</param>
		public IList GetAuditDetail(int nVchcode)
		{
			// Returns the detail list directly, using the same key as the callback form.
			return this.Invoke<IList>("GetAuditDetail", new HashObject(new string[]{"nVchcode"}, nVchcode));
		}

		#endregion GetAuditDetail

		#region P_CW_CashFluxLock

		/// <summary>
		/// P_CW_CashFluxLock。
		/// </summary>
		/// <param name="nVchcode">"字头编号"。</param>
		/// <param name="nTag">"锁定标记"。</param>
		public void P_CW_CashFluxLock(int nVchcode, int nTag, WebServiceSucceedEventHandler<int> onSuccess)
		{
			// Keys and values are paired by position, "nVchcode" with nVchcode and "nTag" with
			// nTag, so swapping the two value arguments would send the lock flag under the
			// voucher-code key.
			this.Invoke("P_CW_CashFluxLock", new HashObject(new string[]{"nVchcode", "nTag"}, nVchcode, nTag), onSuccess, null);
		}

		/// <summary>
		/// P_CW_CashFluxLock。
		/// </summary>
		/// <param name="nVchcode">"字头编号"。</param>
		/// <param name="nTag">"锁定标记"。</param>
		public int P_CW_CashFluxLock(int nVchcode, int nTag)
		{
			// Returns the int reply of the lock operation unchanged; the proxy does not interpret
			// it.
			return this.Invoke<int>("P_CW_CashFluxLock", new HashObject(new string[]{"nVchcode", "nTag"}, nVchcode, nTag));
		}

		#endregion P_CW_CashFluxLock

		#region CashFlowIsLocked

		/// <summary>
		/// CashFlowIsLocked。
		/// </summary>
		/// <param name="vchcode">"vchcode"。</param>
		public void CashFlowIsLocked(int vchcode, WebServiceSucceedEventHandler<bool> onSuccess)
		{
			// Here the key is "vchcode", not the "nVchcode" used by the other operations in this
			// class, and each string is sent exactly as written.
			this.Invoke("CashFlowIsLocked", new HashObject(new string[]{"vchcode"}, vchcode), onSuccess, null);
		}

		/// <summary>
		/// CashFlowIsLocked。
		/// </summary>
		/// <param name="vchcode">"vchcode"。</param>
		public bool CashFlowIsLocked(int vchcode)
		{
			// Returns the service's bool reply directly.
			return this.Invoke<bool>("CashFlowIsLocked", new HashObject(new string[]{"vchcode"}, vchcode));
		}

		#endregion CashFlowIsLocked

	} // class MoneyStreamReadyServiceProxy
} // namespace IndustryTradeServer.FAManage.Report.Proxy
