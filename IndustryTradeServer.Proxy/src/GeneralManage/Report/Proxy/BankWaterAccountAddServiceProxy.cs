/*
 * Proxy for the bank journal entry service. It fetches entry defaults and serial numbers, adds and
 * checks bills, saves vouchers as XML, and queries account subjects, system values, periods and
 * date limits. Each of its 22 operations has a callback overload and a direct-return overload that
 * send the same operation name and keys. Dates move as strings in both directions, and the proxy
 * does no parsing or formatting, so their format is whatever the caller or the service provides.
 */
using Carpa.Net;
using System.Collections;
using Carpa.Collections;

namespace IndustryTradeServer.GeneralManage.Report.Proxy
{
	/// <summary>
	/// BankWaterAccountAddServiceProxy。<br/>
	/// </summary>
	public class BankWaterAccountAddServiceProxy : PageServiceProxy
	{
		/// <summary>
		/// BankWaterAccountAddServiceProxy 的构造器。
		/// </summary>
		public BankWaterAccountAddServiceProxy() : base("IndustryTradeServer/IndustryTradeServer.GeneralManage.Report.BankWaterAccountAddService.ajax")
		{
		}

		#region GetBasicInfo

		/// <summary>
		/// GetBasicInfo。
		/// </summary>
		/// <param name="type">"添加类型"。</param>
		public void GetBasicInfo(int type, WebServiceSucceedEventHandler<IHashObject> onSuccess)
		{
			// The entry type goes under "type", and the defaults come back as one hash object
			// through onSuccess.
			this.Invoke("GetBasicInfo", new HashObject(new string[]{"type"}, type), onSuccess, null);
		}

		/// <summary>
		/// GetBasicInfo。
		/// </summary>
		/// <param name="type">"添加类型"。</param>
		public IHashObject GetBasicInfo(int type)
		{
			// Returns the defaults hash object directly.
			return this.Invoke<IHashObject>("GetBasicInfo", new HashObject(new string[]{"type"}, type));
		}

		#endregion GetBasicInfo

		#region GetSerialNo

		/// <summary>
		/// GetSerialNo。
		/// </summary>
		/// <param name="type">"类型"。</param>
		/// <param name="date">"添加日期"。</param>
		public void GetSerialNo(int type, string date, WebServiceSucceedEventHandler<string> onSuccess)
		{
			// The date is sent as a string, not a DateTime, so the caller builds its format; keys
			// pair by position, "type" with type and "date" with date.
			this.Invoke("GetSerialNo", new HashObject(new string[]{"type", "date"}, type, date), onSuccess, null);
		}

		/// <summary>
		/// GetSerialNo。
		/// </summary>
		/// <param name="type">"类型"。</param>
		/// <param name="date">"添加日期"。</param>
		public string GetSerialNo(int type, string date)
		{
			// Returns the serial number string directly.
			return this.Invoke<string>("GetSerialNo", new HashObject(new string[]{"type", "date"}, type, date));
		}

		#endregion GetSerialNo

		#region AddBill

		/// <summary>
		/// AddBill。
		/// </summary>
		/// <param name="dataParams">"单据数据"。</param>
		public void AddBill(IHashObject dataParams, WebServiceSucceedEventHandler<IHashObject> onSuccess)
		{
			// The whole bill travels nested under the one key "dataParams", and the service's hash
			// object reply goes to onSuccess.
			this.Invoke("AddBill", new HashObject(new string[]{"dataParams"}, dataParams), onSuccess, null);
		}

		/// <summary>
		/// AddBill。
		/// </summary>
		/// <param name="dataParams">"单据数据"。</param>
		public IHashObject AddBill(IHashObject dataParams)
		{
			// Direct form that returns the reply hash object to the caller.
			return this.Invoke<IHashObject>("AddBill", new HashObject(new string[]{"dataParams"}, dataParams));
		}

		#endregion AddBill

		#region CheckSerialNo

		/// <summary>
		/// CheckSerialNo。
		/// </summary>
		/// <param name="dataParams">"相关参数"。</param>
		public void CheckSerialNo(IHashObject dataParams, WebServiceSucceedEventHandler<IHashObject> onSuccess)
		{
			// Uses the same "dataParams" nesting as AddBill, but runs a different operation.
			this.Invoke("CheckSerialNo", new HashObject(new string[]{"dataParams"}, dataParams), onSuccess, null);
		}

		/// <summary>
		/// CheckSerialNo。
		/// </summary>
		/// <param name="dataParams">"相关参数"。</param>
		public IHashObject CheckSerialNo(IHashObject dataParams)
		{
			// Returns the check result as a hash object rather than a bool.
			return this.Invoke<IHashObject>("CheckSerialNo", new HashObject(new string[]{"dataParams"}, dataParams));
		}

		#endregion CheckSerialNo

		#region GetRPSettleDate

		/// <summary>
		/// GetRPSettleDate。
		/// </summary>
		public void GetRPSettleDate(WebServiceSucceedEventHandler<string> onSuccess)
		{
			// Parameterless, so an empty HashObject is sent; the date comes back as a string.
			this.Invoke("GetRPSettleDate", new HashObject(), onSuccess, null);
		}

		/// <summary>
		/// GetRPSettleDate。
		/// </summary>
		public string GetRPSettleDate()
		{
			// Returns the settle date string without parsing it.
			return this.Invoke<string>("GetRPSettleDate", new HashObject());
		}

		#endregion GetRPSettleDate

		#region LoadVoucherTypeData

		/// <summary>
		/// LoadVoucherTypeData。
		/// </summary>
		public void LoadVoucherTypeData(WebServiceSucceedEventHandler<IList> onSuccess)
		{
			// Parameterless list load, delivered through onSuccess.
			this.Invoke("LoadVoucherTypeData", new HashObject(), onSuccess, null);
		}

		/// <summary>
		/// LoadVoucherTypeData。
		/// </summary>
		public IList LoadVoucherTypeData()
		{
			// Returns the voucher type list directly.
			return this.Invoke<IList>("LoadVoucherTypeData", new HashObject());
		}

		#endregion LoadVoucherTypeData

		#region CheckSetAtype

		/// <summary>
		/// CheckSetAtype。
		/// </summary>
		/// <param name="atypeId">"科目"。</param>
		/// <param name="propertyId">"属性"。</param>
		public void CheckSetAtype(string atypeId, string propertyId, WebServiceSucceedEventHandler<bool> onSuccess)
		{
			// Two string keys are paired by position, "atypeId" first and "propertyId" second.
			this.Invoke("CheckSetAtype", new HashObject(new string[]{"atypeId", "propertyId"}, atypeId, propertyId), onSuccess, null);
		}

		/// <summary>
		/// CheckSetAtype。
		/// </summary>
		/// <param name="atypeId">"科目"。</param>
		/// <param name="propertyId">"属性"。</param>
		public bool CheckSetAtype(string atypeId, string propertyId)
		{
			// Returns the bool answer for the subject and property pair.
			return this.Invoke<bool>("CheckSetAtype", new HashObject(new string[]{"atypeId", "propertyId"}, atypeId, propertyId));
		}

		#endregion CheckSetAtype

		#region SaveVoucher

		/// <summary>
		/// SaveVoucher。
		/// </summary>
		/// <param name="voucherXml">"风格类型"。</param>
		/// <param name="operatorId">"执行人"。</param>
		public void SaveVoucher(string voucherXml, string operatorId, WebServiceSucceedEventHandler<IHashObject> onSuccess)
		{
			// The voucher is sent as one XML string, with the operator id under its own key.
			this.Invoke("SaveVoucher", new HashObject(new string[]{"voucherXml", "operatorId"}, voucherXml, operatorId), onSuccess, null);
		}

		/// <summary>
		/// SaveVoucher。
		/// </summary>
		/// <param name="voucherXml">"风格类型"。</param>
		/// <param name="operatorId">"执行人"。</param>
		public IHashObject SaveVoucher(string voucherXml, string operatorId)
		{
			// Returns the service's hash object reply to the save.
			return this.Invoke<IHashObject>("SaveVoucher", new HashObject(new string[]{"voucherXml", "operatorId"}, voucherXml, operatorId));
		}

		#endregion SaveVoucher

		#region ATypeHasRights

		/// <summary>
		/// ATypeHasRights。
		/// </summary>
		/// <param name="atypeId">"科目ID"。</param>
		public void ATypeHasRights(string atypeId, WebServiceSucceedEventHandler<bool> onSuccess)
		{
			// The subject id goes under "atypeId", and the bool reply arrives through onSuccess.
			this.Invoke("ATypeHasRights", new HashObject(new string[]{"atypeId"}, atypeId), onSuccess, null);
		}

		/// <summary>
		/// ATypeHasRights。
		/// </summary>
		/// <param name="atypeId">"科目ID"。</param>
		public bool ATypeHasRights(string atypeId)
		{
			// Returns the rights check result directly.
			return this.Invoke<bool>("ATypeHasRights", new HashObject(new string[]{"atypeId"}, atypeId));
		}

		#endregion ATypeHasRights

		#region GetSysValue

		/// <summary>
		/// GetSysValue。
		/// </summary>
		/// <param name="name">"参数名"。</param>
		public void GetSysValue(string name, WebServiceSucceedEventHandler<string> onSuccess)
		{
			// Looks a system value up by the name given, and the value comes back as a string.
			this.Invoke("GetSysValue", new HashObject(new string[]{"name"}, name), onSuccess, null);
		}

		/// <summary>
		/// GetSysValue。
		/// </summary>
		/// <param name="name">"参数名"。</param>
		public string GetSysValue(string name)
		{
			// Returns the string value without converting it.
			return this.Invoke<string>("GetSysValue", new HashObject(new string[]{"name"}, name));
		}

		#endregion GetSysValue

		#region GetContrastAtypeId

		/// <summary>
		/// GetContrastAtypeId。
		/// </summary>
		/// <param name="name">"名称"。</param>
		public void GetContrastAtypeId(string name, WebServiceSucceedEventHandler<string> onSuccess)
		{
			// Sends a name and receives a subject id string through onSuccess.
			this.Invoke("GetContrastAtypeId", new HashObject(new string[]{"name"}, name), onSuccess, null);
		}

		/// <summary>
		/// GetContrastAtypeId。
		/// </summary>
		/// <param name="name">"名称"。</param>
		public string GetContrastAtypeId(string name)
		{
			// Returns the subject id string directly.
			return this.Invoke<string>("GetContrastAtypeId", new HashObject(new string[]{"name"}, name));
		}

		#endregion GetContrastAtypeId

		#region CheckAtypeIsStock

		/// <summary>
		/// CheckAtypeIsStock。
		/// </summary>
		/// <param name="ptypeid">"科目ID"。</param>
		public void CheckAtypeIsStock(string ptypeid, WebServiceSucceedEventHandler<bool> onSuccess)
		{
			// The key here is "ptypeid", not the "atypeId" used by the other subject checks in
			// this class.
			this.Invoke("CheckAtypeIsStock", new HashObject(new string[]{"ptypeid"}, ptypeid), onSuccess, null);
		}

		/// <summary>
		/// CheckAtypeIsStock。
		/// </summary>
		/// <param name="ptypeid">"科目ID"。</param>
		public bool CheckAtypeIsStock(string ptypeid)
		{
			// Direct form that sends the same "ptypeid" key.
			return this.Invoke<bool>("CheckAtypeIsStock", new HashObject(new string[]{"ptypeid"}, ptypeid));
		}

		#endregion CheckAtypeIsStock

		#region CheckSubject

		/// <summary>
		/// CheckSubject。
		/// </summary>
		/// <param name="atypeId">"科目ID"。</param>
		public void CheckSubject(string atypeId, WebServiceSucceedEventHandler<bool> onSuccess)
		{
			// Another subject check sent under "atypeId", with a bool reply.
			this.Invoke("CheckSubject", new HashObject(new string[]{"atypeId"}, atypeId), onSuccess, null);
		}

		/// <summary>
		/// CheckSubject。
		/// </summary>
		/// <param name="atypeId">"科目ID"。</param>
		public bool CheckSubject(string atypeId)
		{
			// Returns the bool reply directly.
			return this.Invoke<bool>("CheckSubject", new HashObject(new string[]{"atypeId"}, atypeId));
		}

		#endregion CheckSubject

		#region GetATypeInfo

		/// <summary>
		/// GetATypeInfo。
		/// </summary>
		/// <param name="atypeId">"科目ID"。</param>
		public void GetATypeInfo(string atypeId, WebServiceSucceedEventHandler<IList> onSuccess)
		{
			// Unlike the other subject checks, this returns a list of details rather than a bool.
			this.Invoke("GetATypeInfo", new HashObject(new string[]{"atypeId"}, atypeId), onSuccess, null);
		}

		/// <summary>
		/// GetATypeInfo。
		/// </summary>
		/// <param name="atypeId">"科目ID"。</param>
		public IList GetATypeInfo(string atypeId)
		{
			// Returns the detail list directly.
			return this.Invoke<IList>("GetATypeInfo", new HashObject(new string[]{"atypeId"}, atypeId));
		}

		#endregion GetATypeInfo

		#region ATypeHasChild

		/// <summary>
		/// ATypeHasChild。
		/// </summary>
		/// <param name="atypeId">"科目ID"。</param>
		public void ATypeHasChild(string atypeId, WebServiceSucceedEventHandler<bool> onSuccess)
		{
			// Sends the subject id and receives a bool through onSuccess.
			this.Invoke("ATypeHasChild", new HashObject(new string[]{"atypeId"}, atypeId), onSuccess, null);
		}

		/// <summary>
		/// ATypeHasChild。
		/// </summary>
		/// <param name="atypeId">"科目ID"。</param>
		public bool ATypeHasChild(string atypeId)
		{
			// Returns the bool reply directly.
			return this.Invoke<bool>("ATypeHasChild", new HashObject(new string[]{"atypeId"}, atypeId));
		}

		#endregion ATypeHasChild

		#region GetDetailLimitString

		/// <summary>
		/// GetDetailLimitString。
		/// </summary>
		/// <param name="functionNo">"功能代码"。</param>
		public void GetDetailLimitString(int functionNo, WebServiceSucceedEventHandler<string> onSuccess)
		{
			// The function code is sent as an int, and the reply is a string.
			this.Invoke("GetDetailLimitString", new HashObject(new string[]{"functionNo"}, functionNo), onSuccess, null);
		}

		/// <summary>
		/// GetDetailLimitString。
		/// </summary>
		/// <param name="functionNo">"功能代码"。</param>
		public string GetDetailLimitString(int functionNo)
		{
			// Returns the limit string without changing it.
			return this.Invoke<string>("GetDetailLimitString", new HashObject(new string[]{"functionNo"}, functionNo));
		}

		#endregion GetDetailLimitString

		#region CheckRPIniOver

		/// <summary>
		/// CheckRPIniOver。
		/// </summary>
		public void CheckRPIniOver(WebServiceSucceedEventHandler<bool> onSuccess)
		{
			// Parameterless bool check, so an empty HashObject is sent.
			this.Invoke("CheckRPIniOver", new HashObject(), onSuccess, null);
		}

		/// <summary>
		/// CheckRPIniOver。
		/// </summary>
		public bool CheckRPIniOver()
		{
			// Returns the bool reply directly.
			return this.Invoke<bool>("CheckRPIniOver", new HashObject());
		}

		#endregion CheckRPIniOver

		#region DateToPeriod

		/// <summary>
		/// DateToPeriod。
		/// </summary>
		/// <param name="date">"日期"。</param>
		public void DateToPeriod(string date, WebServiceSucceedEventHandler<int> onSuccess)
		{
			// Takes a date string and gets back an int period, with no conversion in the proxy.
			this.Invoke("DateToPeriod", new HashObject(new string[]{"date"}, date), onSuccess, null);
		}

		/// <summary>
		/// DateToPeriod。
		/// </summary>
		/// <param name="date">"日期"。</param>
		public int DateToPeriod(string date)
		{
			// Returns the int period directly.
			return this.Invoke<int>("DateToPeriod", new HashObject(new string[]{"date"}, date));
		}

		#endregion DateToPeriod

		#region AccountDateEnds

		/// <summary>
		/// AccountDateEnds。
		/// </summary>
		public void AccountDateEnds(WebServiceSucceedEventHandler<IHashObject> onSuccess)
		{
			// Parameterless; the reply is a hash object, not a single date.
			this.Invoke("AccountDateEnds", new HashObject(), onSuccess, null);
		}

		/// <summary>
		/// AccountDateEnds。
		/// </summary>
		public IHashObject AccountDateEnds()
		{
			// Returns that hash object directly.
			return this.Invoke<IHashObject>("AccountDateEnds", new HashObject());
		}

		#endregion AccountDateEnds

		#region GetPeriod

		/// <summary>
		/// GetPeriod。
		/// </summary>
		public void GetPeriod(WebServiceSucceedEventHandler<int> onSuccess)
		{
			// Parameterless, returning the period as an int through onSuccess.
			this.Invoke("GetPeriod", new HashObject(), onSuccess, null);
		}

		/// <summary>
		/// GetPeriod。
		/// </summary>
		public int GetPeriod()
		{
			// Returns the int period directly.
			return this.Invoke<int>("GetPeriod", new HashObject());
		}

		#endregion GetPeriod

		#region GetYearEndDate

		/// <summary>
		/// GetYearEndDate。
		/// </summary>
		public void GetYearEndDate(WebServiceSucceedEventHandler<string> onSuccess)
		{
			// Parameterless, with the year-end date delivered as a string.
			this.Invoke("GetYearEndDate", new HashObject(), onSuccess, null);
		}

		/// <summary>
		/// GetYearEndDate。
		/// </summary>
		public string GetYearEndDate()
		{
			// Returns the date string without parsing it.
			return this.Invoke<string>("GetYearEndDate", new HashObject());
		}

		#endregion GetYearEndDate

		#region GetCurrentStartDate

		/// <summary>
		/// GetCurrentStartDate。
		/// </summary>
		public void GetCurrentStartDate(WebServiceSucceedEventHandler<string> onSuccess)
		{
			// Parameterless, with the start date delivered as a string through onSuccess.
			this.Invoke("GetCurrentStartDate", new HashObject(), onSuccess, null);
		}

		/// <summary>
		/// GetCurrentStartDate。
		/// </summary>
		public string GetCurrentStartDate()
		{
			// Returns the start date string directly.
			return this.Invoke<string>("GetCurrentStartDate", new HashObject());
		}

		#endregion GetCurrentStartDate

	} // class BankWaterAccountAddServiceProxy
} // namespace IndustryTradeServer.GeneralManage.Report.Proxy
