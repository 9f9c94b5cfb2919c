/*
 * Proxy for the bank reconciliation service, covering daily records and check records. Loading
 * either list, manual and automatic checking, and flag cancelling are offered only as callbacks,
 * and ManuCheck, CancelFlag and AutoCheck use the non-generic handler, which carries no typed
 * result. SaveCheck has a callback form and a form that returns nothing. The two timestamp checks
 * take the selected rows as an IList and return a bool in either a callback or a direct form.
 */
using Carpa.Net;
using System.Collections;
using Carpa.Collections;

namespace IndustryTradeServer.GeneralManage.BusinessManage.Proxy
{
	/// <summary>
	/// BankCheckServiceProxy。<br/>
	/// </summary>
	public class BankCheckServiceProxy : PageServiceProxy
	{
		/// <summary>
		/// BankCheckServiceProxy 的构造器。
		/// </summary>
		public BankCheckServiceProxy() : base("IndustryTradeServer/IndustryTradeServer.GeneralManage.BusinessManage.BankCheckService.ajax")
		{
		}

		#region GetDailyDataSource

		/// <summary>
		/// GetDailyDataSource。
		/// </summary>
		/// <param name="param">"参数"。</param>
		public void GetDailyDataSource(IHashObject param, WebServiceSucceedEventHandler<IList> onSuccess)
		{
			// The daily records come back as a list through onSuccess, and the query settings are
			// nested under the key "param".
			this.Invoke("GetDailyDataSource", new HashObject(new string[]{"param"}, param), onSuccess, null);
		}

		#endregion GetDailyDataSource

		#region GetCheckDataSource

		/// <summary>
		/// GetCheckDataSource。
		/// </summary>
		/// <param name="param">"参数"。</param>
		public void GetCheckDataSource(IHashObject param, WebServiceSucceedEventHandler<IList> onSuccess)
		{
			// Works like the daily-record load, but runs a separate operation that loads the check
			// records.
			this.Invoke("GetCheckDataSource", new HashObject(new string[]{"param"}, param), onSuccess, null);
		}

		#endregion GetCheckDataSource

		#region ManuCheck

		/// <summary>
		/// ManuCheck。
		/// </summary>
		/// <param name="paramList">"参数"。</param>
		public void ManuCheck(IList paramList, WebServiceSucceedEventHandler onSuccess)
		{
			// Sends the whole list of selected rows under one key; the handler type is
			// non-generic, so onSuccess receives no typed result.
			this.Invoke("ManuCheck", new HashObject(new string[]{"paramList"}, paramList), onSuccess, null);
		}

		#endregion ManuCheck

		#region CancelFlag

		/// <summary>
		/// CancelFlag。
		/// </summary>
		/// <param name="param">"参数"。</param>
		public void CancelFlag(IHashObject param, WebServiceSucceedEventHandler onSuccess)
		{
			// Takes a single hash object rather than a list, unlike ManuCheck and AutoCheck.
			this.Invoke("CancelFlag", new HashObject(new string[]{"param"}, param), onSuccess, null);
		}

		#endregion CancelFlag

		#region AutoCheck

		/// <summary>
		/// AutoCheck。
		/// </summary>
		/// <param name="paramList">"paramList"。</param>
		public void AutoCheck(IList paramList, WebServiceSucceedEventHandler onSuccess)
		{
			// Sends the rows as an IList under "paramList", with a non-generic handler just as
			// ManuCheck uses.
			this.Invoke("AutoCheck", new HashObject(new string[]{"paramList"}, paramList), onSuccess, null);
		}

		#endregion AutoCheck

		#region SaveCheck

		/// <summary>
		/// SaveCheck。
		/// </summary>
		/// <param name="param">"参数"。</param>
		/// <param name="isSave">"是否保存"。</param>
		public void SaveCheck(IHashObject param, bool isSave, WebServiceSucceedEventHandler onSuccess)
		{
			// One operation name serves both values of isSave, so the flag sent next to param, not
			// a separate operation, decides whether the service saves.
			this.Invoke("SaveCheck", new HashObject(new string[]{"param", "isSave"}, param, isSave), onSuccess, null);
		}

		/// <summary>
		/// SaveCheck。
		/// </summary>
		/// <param name="param">"参数"。</param>
		/// <param name="isSave">"是否保存"。</param>
		public void SaveCheck(IHashObject param, bool isSave)
		{
			// This form returns void and keeps nothing from the reply, but it still has to wait
			// for Invoke to complete.
			this.Invoke("SaveCheck", new HashObject(new string[]{"param", "isSave"}, param, isSave));
		}

		#endregion SaveCheck

		#region CheckBankDailyTimeStamp

		/// <summary>
		/// CheckBankDailyTimeStamp。
		/// </summary>
		/// <param name="selectedDailyList">"参数"。</param>
		public void CheckBankDailyTimeStamp(IList selectedDailyList, WebServiceSucceedEventHandler<bool> onSuccess)
		{
			// The selected daily rows are sent as a list, and the bool reply arrives through
			// onSuccess.
			this.Invoke("CheckBankDailyTimeStamp", new HashObject(new string[]{"selectedDailyList"}, selectedDailyList), onSuccess, null);
		}

		/// <summary>
		/// CheckBankDailyTimeStamp。
		/// </summary>
		/// <param name="selectedDailyList">"参数"。</param>
		public bool CheckBankDailyTimeStamp(IList selectedDailyList)
		{
			// Direct form that returns the timestamp check's bool reply.
			return this.Invoke<bool>("CheckBankDailyTimeStamp", new HashObject(new string[]{"selectedDailyList"}, selectedDailyList));
		}

		#endregion CheckBankDailyTimeStamp

		#region CheckBankCheckTimeStamp

		/// <summary>
		/// CheckBankCheckTimeStamp。
		/// </summary>
		/// <param name="selectedCheckList">"参数"。</param>
		public void CheckBankCheckTimeStamp(IList selectedCheckList, WebServiceSucceedEventHandler<bool> onSuccess)
		{
			// Mirrors the daily timestamp check, but works on the check rows under the key
			// "selectedCheckList".
			this.Invoke("CheckBankCheckTimeStamp", new HashObject(new string[]{"selectedCheckList"}, selectedCheckList), onSuccess, null);
		}

		/// <summary>
		/// CheckBankCheckTimeStamp。
		/// </summary>
		/// <param name="selectedCheckList">"参数"。</param>
		public bool CheckBankCheckTimeStamp(IList selectedCheckList)
		{
			// Returns the bool reply for the selected check rows directly.
			return this.Invoke<bool>("CheckBankCheckTimeStamp", new HashObject(new string[]{"selectedCheckList"}, selectedCheckList));
		}

		#endregion CheckBankCheckTimeStamp

	} // class BankCheckServiceProxy
} // namespace IndustryTradeServer.GeneralManage.BusinessManage.Proxy
