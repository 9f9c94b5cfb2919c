/*
 * Turns voucher operations into calls on a remote service, each forwarding to base.Invoke with an
 * operation-name string and a HashObject of named arguments. The constructor passes one fixed
 * service path to FAManageServiceProxy, so every call in this class goes to that same endpoint.
 * Every operation except SaveOfterVoucher comes as a pair. One overload returns void and hands its
 * result to a WebServiceSucceedEventHandler. The other returns the typed result of Invoke<T>
 * directly. The class keeps no fields of its own: each call builds a fresh argument object, and no
 * order of calls is enforced here.
 */
namespace IndustryTradeServer.FAManage.BusinessManage.Proxy
{
	/// <summary>
	/// 凭证服务端代理
	/// </summary>
	public class VoucherServiceProxy : IndustryTradeServer.FAManage.Common.Proxy.FAManageServiceProxy
	{
		/// <summary>
		/// 凭证服务端代理
		/// </summary>
		public VoucherServiceProxy()
			: base("IndustryTradeServer/IndustryTradeServer.FAManage.BusinessManage.VoucherService.ajax")
		{
		}
		
		/// <summary>
		/// 异步 CheckSetAtype
		/// </summary>
		public void CheckSetAtype(string atypeId, string propertyId, Carpa.Net.WebServiceSucceedEventHandler<bool> onSuccess)
		{
			// The argument object is built from two parallel arrays, where the name at each index
			// pairs with the value at the same index. For example, CheckSetAtype("A1", "P2") sends
			// atypeId = "A1" and propertyId = "P2". Reordering only one array would swap what the
			// service receives. The bool result goes to onSuccess, and null fills the last Invoke
			// argument.
			base.Invoke<bool>("CheckSetAtype", new Carpa.Collections.HashObject(new string[] { "atypeId", "propertyId" }, new object[] { atypeId, propertyId }), onSuccess, null);
		}
		
		/// <summary>
		/// 同步 CheckSetAtype
		/// </summary>
		public bool CheckSetAtype(string atypeId, string propertyId)
		{
			// This uses the same operation name and key strings as the handler overload above, so
			// both reach one service operation. A change to either string must be made in both
			// overloads, or they will call different things. Here the bool comes back as the
			// return value instead of through a handler.
			return base.Invoke<bool>("CheckSetAtype", new Carpa.Collections.HashObject(new string[] { "atypeId", "propertyId" }, new object[] { atypeId, propertyId }));
		}
		/// <summary>
		/// 异步 LoadVoucherData
		/// </summary>
		public void LoadVoucherData(int vchcode, Carpa.Net.WebServiceSucceedEventHandler<System.Collections.IList> onSuccess)
		{
			// The int vchcode is boxed into the object array. The key "vchcode" is a literal, so
			// renaming the C# parameter leaves the sent name unchanged. The result is a
			// non-generic IList, so the handler must cast its items itself.
			base.Invoke<System.Collections.IList>("LoadVoucherData", new Carpa.Collections.HashObject(new string[] { "vchcode" }, new object[] { vchcode }), onSuccess, null);
		}
		
		/// <summary>
		/// 同步 LoadVoucherData
		/// </summary>
		public System.Collections.IList LoadVoucherData(int vchcode)
		{
			// Returns exactly what Invoke<IList> yields, with no check or conversion on this side.
			// A null or empty list passes straight through to the caller.
			return base.Invoke<System.Collections.IList>("LoadVoucherData", new Carpa.Collections.HashObject(new string[] { "vchcode" }, new object[] { vchcode }));
		}
		/// <summary>
		/// 异步 LoadVoucherRowsData
		/// </summary>
		public void LoadVoucherRowsData(int vchcode, Carpa.Net.WebServiceSucceedEventHandler<System.Collections.IList> onSuccess)
		{
			// Sends the same single "vchcode" entry as LoadVoucherData. Only the operation name
			// differs, and that name decides which service operation handles the code.
			base.Invoke<System.Collections.IList>("LoadVoucherRowsData", new Carpa.Collections.HashObject(new string[] { "vchcode" }, new object[] { vchcode }), onSuccess, null);
		}
		
		/// <summary>
		/// 同步 LoadVoucherRowsData
		/// </summary>
		public System.Collections.IList LoadVoucherRowsData(int vchcode)
		{
			// The return-value form of LoadVoucherRowsData. It uses the same name string and key,
			// so both overloads must be edited together.
			return base.Invoke<System.Collections.IList>("LoadVoucherRowsData", new Carpa.Collections.HashObject(new string[] { "vchcode" }, new object[] { vchcode }));
		}
		/// <summary>
		/// 异步 LoadOftenVoucherData
		/// </summary>
		public void LoadOftenVoucherData(int id, string date, Carpa.Net.WebServiceSucceedEventHandler<System.Collections.IList> onSuccess)
		{
			// Two entries, "id" then "date". The date travels as a plain string, so its format is
			// whatever the caller passes; nothing here parses or validates it.
			base.Invoke<System.Collections.IList>("LoadOftenVoucherData", new Carpa.Collections.HashObject(new string[] { "id", "date" }, new object[] { id, date }), onSuccess, null);
		}
		
		/// <summary>
		/// 同步 LoadOftenVoucherData
		/// </summary>
		public System.Collections.IList LoadOftenVoucherData(int id, string date)
		{
			// Returns the IList directly. The id and date are placed at matching indexes of the
			// two arrays, exactly as in the handler overload.
			return base.Invoke<System.Collections.IList>("LoadOftenVoucherData", new Carpa.Collections.HashObject(new string[] { "id", "date" }, new object[] { id, date }));
		}
		/// <summary>
		/// 异步 LoadOftenVoucherRowsData
		/// </summary>
		public void LoadOftenVoucherRowsData(int id, string date, Carpa.Net.WebServiceSucceedEventHandler<System.Collections.IList> onSuccess)
		{
			// Shares its argument keys with LoadOftenVoucherData; only the operation name string
			// differs between the two.
			base.Invoke<System.Collections.IList>("LoadOftenVoucherRowsData", new Carpa.Collections.HashObject(new string[] { "id", "date" }, new object[] { id, date }), onSuccess, null);
		}
		
		/// <summary>
		/// 同步 LoadOftenVoucherRowsData
		/// </summary>
		public System.Collections.IList LoadOftenVoucherRowsData(int id, string date)
		{
			// The return-value counterpart of the row load above, with the same two keys in the
			// same order.
			return base.Invoke<System.Collections.IList>("LoadOftenVoucherRowsData", new Carpa.Collections.HashObject(new string[] { "id", "date" }, new object[] { id, date }));
		}
		/// <summary>
		/// 异步 CheckVoucherPeriodIsChange
		/// </summary>
		public void CheckVoucherPeriodIsChange(string ADate, int AVchcode, Carpa.Net.WebServiceSucceedEventHandler<bool> onSuccess)
		{
			// These keys keep the capitalised spellings "ADate" and "AVchcode" exactly as written.
			// The names sent follow these literals, not the C# parameters, so their case must stay
			// as it is.
			base.Invoke<bool>("CheckVoucherPeriodIsChange", new Carpa.Collections.HashObject(new string[] { "ADate", "AVchcode" }, new object[] { ADate, AVchcode }), onSuccess, null);
		}
		
		/// <summary>
		/// 同步 CheckVoucherPeriodIsChange
		/// </summary>
		public bool CheckVoucherPeriodIsChange(string ADate, int AVchcode)
		{
			// Returns the bool directly. The argument names carry the same capitalised spelling as
			// the handler overload.
			return base.Invoke<bool>("CheckVoucherPeriodIsChange", new Carpa.Collections.HashObject(new string[] { "ADate", "AVchcode" }, new object[] { ADate, AVchcode }));
		}
		/// <summary>
		/// 异步 GetVoucherNumber
		/// </summary>
		public void GetVoucherNumber(int work, int vchtype, string date, string inStr, int vtid, Carpa.Net.WebServiceSucceedEventHandler<string> onSuccess)
		{
			// Five parallel entries, matched by position: index 0 "work", 1 "vchtype", 2 "date", 3
			// "inStr", 4 "vtid". Adding a parameter means extending both arrays at the same index.
			// The string result goes to onSuccess.
			base.Invoke<string>("GetVoucherNumber", new Carpa.Collections.HashObject(new string[] { "work", "vchtype", "date", "inStr", "vtid" }, new object[] { work, vchtype, date, inStr, vtid }), onSuccess, null);
		}
		
		/// <summary>
		/// 同步 GetVoucherNumber
		/// </summary>
		public string GetVoucherNumber(int work, int vchtype, string date, string inStr, int vtid)
		{
			// Returns the string directly. Because work, vchtype and vtid are all int, swapping
			// them at a call site compiles cleanly but sends the values under the wrong keys.
			return base.Invoke<string>("GetVoucherNumber", new Carpa.Collections.HashObject(new string[] { "work", "vchtype", "date", "inStr", "vtid" }, new object[] { work, vchtype, date, inStr, vtid }));
		}
		/// <summary>
		/// 异步 GetLastInputVchDate
		/// </summary>
		public void GetLastInputVchDate(int period, int curVouchNo, int countType, Carpa.Net.WebServiceSucceedEventHandler<Carpa.Collections.IHashObject> onSuccess)
		{
			// Three int entries are sent. The result is an IHashObject whose keys are set by the
			// service, not by anything in this class.
			base.Invoke<Carpa.Collections.IHashObject>("GetLastInputVchDate", new Carpa.Collections.HashObject(new string[] { "period", "curVouchNo", "countType" }, new object[] { period, curVouchNo, countType }), onSuccess, null);
		}
		
		/// <summary>
		/// 同步 GetLastInputVchDate
		/// </summary>
		public Carpa.Collections.IHashObject GetLastInputVchDate(int period, int curVouchNo, int countType)
		{
			// Returns the IHashObject directly, with "period", "curVouchNo" and "countType" in the
			// same order as the handler form.
			return base.Invoke<Carpa.Collections.IHashObject>("GetLastInputVchDate", new Carpa.Collections.HashObject(new string[] { "period", "curVouchNo", "countType" }, new object[] { period, curVouchNo, countType }));
		}
		/// <summary>
		/// 异步 LoadVoucherType
		/// </summary>
		public void LoadVoucherType(Carpa.Net.WebServiceSucceedEventHandler<System.Collections.IList> onSuccess)
		{
			// With no arguments, an empty HashObject is still passed rather than null, so Invoke
			// always receives an argument object.
			base.Invoke<System.Collections.IList>("LoadVoucherType", new Carpa.Collections.HashObject(), onSuccess, null);
		}
		
		/// <summary>
		/// 同步 LoadVoucherType
		/// </summary>
		public System.Collections.IList LoadVoucherType()
		{
			// The parameterless return-value form. It also passes a fresh empty HashObject.
			return base.Invoke<System.Collections.IList>("LoadVoucherType", new Carpa.Collections.HashObject());
		}
		/// <summary>
		/// 异步 CheckFunction
		/// </summary>
		public void CheckFunction(string functionName, Carpa.Net.WebServiceSucceedEventHandler<bool> onSuccess)
		{
			// The functionName value goes into the array as given. Nothing here tests it for null
			// or empty before sending.
			base.Invoke<bool>("CheckFunction", new Carpa.Collections.HashObject(new string[] { "functionName" }, new object[] { functionName }), onSuccess, null);
		}
		
		/// <summary>
		/// 同步 CheckFunction
		/// </summary>
		public bool CheckFunction(string functionName)
		{
			// Returns the bool directly under the same "functionName" key.
			return base.Invoke<bool>("CheckFunction", new Carpa.Collections.HashObject(new string[] { "functionName" }, new object[] { functionName }));
		}
		/// <summary>
		/// 异步 GetOperatorName
		/// </summary>
		public void GetOperatorName(string typeid, Carpa.Net.WebServiceSucceedEventHandler<string> onSuccess)
		{
			// The key here is spelled "typeid" with a lower-case i, while GetATypeInfo and
			// ATypeIsExists send "typeId". Each literal must keep its own spelling.
			base.Invoke<string>("GetOperatorName", new Carpa.Collections.HashObject(new string[] { "typeid" }, new object[] { typeid }), onSuccess, null);
		}
		
		/// <summary>
		/// 同步 GetOperatorName
		/// </summary>
		public string GetOperatorName(string typeid)
		{
			// Returns the string directly, sending the same "typeid" key as the handler overload.
			return base.Invoke<string>("GetOperatorName", new Carpa.Collections.HashObject(new string[] { "typeid" }, new object[] { typeid }));
		}
		/// <summary>
		/// 异步 GetATypeAssistantFlag
		/// </summary>
		public void GetATypeAssistantFlag(string typeid, Carpa.Net.WebServiceSucceedEventHandler<Carpa.Collections.IHashObject> onSuccess)
		{
			// Sends one "typeid" entry. The result is an IHashObject handed to onSuccess.
			base.Invoke<Carpa.Collections.IHashObject>("GetATypeAssistantFlag", new Carpa.Collections.HashObject(new string[] { "typeid" }, new object[] { typeid }), onSuccess, null);
		}
		
		/// <summary>
		/// 同步 GetATypeAssistantFlag
		/// </summary>
		public Carpa.Collections.IHashObject GetATypeAssistantFlag(string typeid)
		{
			// Returns the IHashObject directly. Its contents are read by key at the call site, not
			// here.
			return base.Invoke<Carpa.Collections.IHashObject>("GetATypeAssistantFlag", new Carpa.Collections.HashObject(new string[] { "typeid" }, new object[] { typeid }));
		}
		/// <summary>
		/// 异步 GetForeignCurrencyInfo
		/// </summary>
		public void GetForeignCurrencyInfo(int period, string atypeId, Carpa.Net.WebServiceSucceedEventHandler<System.Collections.IList> onSuccess)
		{
			// Mixed types: the int period and the string atypeId are both boxed into one object
			// array, under "period" and "atypeId".
			base.Invoke<System.Collections.IList>("GetForeignCurrencyInfo", new Carpa.Collections.HashObject(new string[] { "period", "atypeId" }, new object[] { period, atypeId }), onSuccess, null);
		}
		
		/// <summary>
		/// 同步 GetForeignCurrencyInfo
		/// </summary>
		public System.Collections.IList GetForeignCurrencyInfo(int period, string atypeId)
		{
			// Returns the IList directly, with the same two keys in the same order.
			return base.Invoke<System.Collections.IList>("GetForeignCurrencyInfo", new Carpa.Collections.HashObject(new string[] { "period", "atypeId" }, new object[] { period, atypeId }));
		}
		/// <summary>
		/// 异步 DlyHasBaseRights
		/// </summary>
		public void DlyHasBaseRights(int vchcode, string operatorId, Carpa.Net.WebServiceSucceedEventHandler<bool> onSuccess)
		{
			// Sends "vchcode" and "operatorId". Its operation name differs from DlyHasBaseDRights
			// by a single letter, and that letter alone selects which operation runs.
			base.Invoke<bool>("DlyHasBaseRights", new Carpa.Collections.HashObject(new string[] { "vchcode", "operatorId" }, new object[] { vchcode, operatorId }), onSuccess, null);
		}
		
		/// <summary>
		/// 同步 DlyHasBaseRights
		/// </summary>
		public bool DlyHasBaseRights(int vchcode, string operatorId)
		{
			// Returns the bool directly for the "DlyHasBaseRights" operation.
			return base.Invoke<bool>("DlyHasBaseRights", new Carpa.Collections.HashObject(new string[] { "vchcode", "operatorId" }, new object[] { vchcode, operatorId }));
		}
		/// <summary>
		/// 异步 DlyHasBaseDRights
		/// </summary>
		public void DlyHasBaseDRights(int vchcode, string operatorId, Carpa.Net.WebServiceSucceedEventHandler<bool> onSuccess)
		{
			// Same keys as DlyHasBaseRights but with the "DlyHasBaseDRights" name string. Copying
			// one method to make the other requires changing this literal.
			base.Invoke<bool>("DlyHasBaseDRights", new Carpa.Collections.HashObject(new string[] { "vchcode", "operatorId" }, new object[] { vchcode, operatorId }), onSuccess, null);
		}
		
		/// <summary>
		/// 同步 DlyHasBaseDRights
		/// </summary>
		public bool DlyHasBaseDRights(int vchcode, string operatorId)
		{
			// Returns the bool directly for "DlyHasBaseDRights".
			return base.Invoke<bool>("DlyHasBaseDRights", new Carpa.Collections.HashObject(new string[] { "vchcode", "operatorId" }, new object[] { vchcode, operatorId }));
		}
		/// <summary>
		/// 异步 CheckAtypeIsStock
		/// </summary>
		public void CheckAtypeIsStock(string ptypeid, Carpa.Net.WebServiceSucceedEventHandler<bool> onSuccess)
		{
			// The key sent is "ptypeid", taken from the parameter and not from the method name. A
			// rename must keep this literal.
			base.Invoke<bool>("CheckAtypeIsStock", new Carpa.Collections.HashObject(new string[] { "ptypeid" }, new object[] { ptypeid }), onSuccess, null);
		}
		
		/// <summary>
		/// 同步 CheckAtypeIsStock
		/// </summary>
		public bool CheckAtypeIsStock(string ptypeid)
		{
			// Returns the bool directly under the same "ptypeid" key.
			return base.Invoke<bool>("CheckAtypeIsStock", new Carpa.Collections.HashObject(new string[] { "ptypeid" }, new object[] { ptypeid }));
		}
		/// <summary>
		/// 异步 CheckDlyLimit
		/// </summary>
		public void CheckDlyLimit(int vchcode, Carpa.Net.WebServiceSucceedEventHandler<int> onSuccess)
		{
			// The result is typed int, unlike the bool results of the other Check operations, so
			// onSuccess receives a number rather than a flag.
			base.Invoke<int>("CheckDlyLimit", new Carpa.Collections.HashObject(new string[] { "vchcode" }, new object[] { vchcode }), onSuccess, null);
		}
		
		/// <summary>
		/// 同步 CheckDlyLimit
		/// </summary>
		public int CheckDlyLimit(int vchcode)
		{
			// Returns the int directly. Invoke<int> decides how the service reply becomes that
			// number.
			return base.Invoke<int>("CheckDlyLimit", new Carpa.Collections.HashObject(new string[] { "vchcode" }, new object[] { vchcode }));
		}
		/// <summary>
		/// 异步 SaveVoucher
		/// </summary>
		public void SaveVoucher(Carpa.Collections.IHashObject voucher, Carpa.Net.WebServiceSucceedEventHandler<int> onSuccess)
		{
			// The caller's IHashObject is placed whole as the single "voucher" entry, nested
			// rather than merged. The service therefore receives one argument holding the entire
			// record.
			base.Invoke<int>("SaveVoucher", new Carpa.Collections.HashObject(new string[] { "voucher" }, new object[] { voucher }), onSuccess, null);
		}
		
		/// <summary>
		/// 同步 SaveVoucher
		/// </summary>
		public int SaveVoucher(Carpa.Collections.IHashObject voucher)
		{
			// Returns the int from Invoke directly. The voucher object is sent nested, as in the
			// handler form.
			return base.Invoke<int>("SaveVoucher", new Carpa.Collections.HashObject(new string[] { "voucher" }, new object[] { voucher }));
		}
		/// <summary>
		/// 异步 SaveVoucherRow
		/// </summary>
		public void SaveVoucherRow(Carpa.Collections.IHashObject voucherRow, Carpa.Net.WebServiceSucceedEventHandler<int> onSuccess)
		{
			// The row is nested as one "voucherRow" entry, just as SaveVoucher nests "voucher".
			// The int result goes to onSuccess.
			base.Invoke<int>("SaveVoucherRow", new Carpa.Collections.HashObject(new string[] { "voucherRow" }, new object[] { voucherRow }), onSuccess, null);
		}
		
		/// <summary>
		/// 同步 SaveVoucherRow
		/// </summary>
		public int SaveVoucherRow(Carpa.Collections.IHashObject voucherRow)
		{
			// Returns the int directly for the "SaveVoucherRow" operation.
			return base.Invoke<int>("SaveVoucherRow", new Carpa.Collections.HashObject(new string[] { "voucherRow" }, new object[] { voucherRow }));
		}
		/// <summary>
		/// 异步 VoucherCreateDly
		/// </summary>
		public void VoucherCreateDly(int vchcode, int modeNo, Carpa.Net.WebServiceSucceedEventHandler<Carpa.Collections.IHashObject> onSuccess)
		{
			// Two ints, "vchcode" and "modeNo". Both are int, so passing them in the wrong order
			// compiles but sends each under the other's name.
			base.Invoke<Carpa.Collections.IHashObject>("VoucherCreateDly", new Carpa.Collections.HashObject(new string[] { "vchcode", "modeNo" }, new object[] { vchcode, modeNo }), onSuccess, null);
		}
		
		/// <summary>
		/// 同步 VoucherCreateDly
		/// </summary>
		public Carpa.Collections.IHashObject VoucherCreateDly(int vchcode, int modeNo)
		{
			// Returns the IHashObject directly, with vchcode at index 0 and modeNo at index 1.
			return base.Invoke<Carpa.Collections.IHashObject>("VoucherCreateDly", new Carpa.Collections.HashObject(new string[] { "vchcode", "modeNo" }, new object[] { vchcode, modeNo }));
		}
		/// <summary>
		/// 异步 VoucherCreateDlyAgain
		/// </summary>
		public void VoucherCreateDlyAgain(int oldVchcode, int newVchcode, Carpa.Net.WebServiceSucceedEventHandler<Carpa.Collections.IHashObject> onSuccess)
		{
			// oldVchcode goes at index 0 and newVchcode at index 1. Swapping the two at a call
			// site would reverse their meaning without any compile error.
			base.Invoke<Carpa.Collections.IHashObject>("VoucherCreateDlyAgain", new Carpa.Collections.HashObject(new string[] { "oldVchcode", "newVchcode" }, new object[] { oldVchcode, newVchcode }), onSuccess, null);
		}
		
		/// <summary>
		/// 同步 VoucherCreateDlyAgain
		/// </summary>
		public Carpa.Collections.IHashObject VoucherCreateDlyAgain(int oldVchcode, int newVchcode)
		{
			// Returns the IHashObject directly, with the old and new codes in the same array
			// positions.
			return base.Invoke<Carpa.Collections.IHashObject>("VoucherCreateDlyAgain", new Carpa.Collections.HashObject(new string[] { "oldVchcode", "newVchcode" }, new object[] { oldVchcode, newVchcode }));
		}
		/// <summary>
		/// 异步 VoucherCancel
		/// </summary>
		public void VoucherCancel(int vchcode, bool isCancel, Carpa.Net.WebServiceSucceedEventHandler<Carpa.Collections.IHashObject> onSuccess)
		{
			// One operation serves both directions. The bool isCancel is boxed and sent as the
			// "isCancel" entry alongside "vchcode".
			base.Invoke<Carpa.Collections.IHashObject>("VoucherCancel", new Carpa.Collections.HashObject(new string[] { "vchcode", "isCancel" }, new object[] { vchcode, isCancel }), onSuccess, null);
		}
		
		/// <summary>
		/// 同步 VoucherCancel
		/// </summary>
		public Carpa.Collections.IHashObject VoucherCancel(int vchcode, bool isCancel)
		{
			// Returns the IHashObject directly. true and false reach the same "VoucherCancel"
			// operation name.
			return base.Invoke<Carpa.Collections.IHashObject>("VoucherCancel", new Carpa.Collections.HashObject(new string[] { "vchcode", "isCancel" }, new object[] { vchcode, isCancel }));
		}
		/// <summary>
		/// 异步 VoucherChargeOff
		/// </summary>
		public void VoucherChargeOff(int vchcode, Carpa.Net.WebServiceSucceedEventHandler<Carpa.Collections.IHashObject> onSuccess)
		{
			// Sends only "vchcode". The IHashObject result goes to onSuccess.
			base.Invoke<Carpa.Collections.IHashObject>("VoucherChargeOff", new Carpa.Collections.HashObject(new string[] { "vchcode" }, new object[] { vchcode }), onSuccess, null);
		}
		
		/// <summary>
		/// 同步 VoucherChargeOff
		/// </summary>
		public Carpa.Collections.IHashObject VoucherChargeOff(int vchcode)
		{
			// Returns the IHashObject directly for "VoucherChargeOff".
			return base.Invoke<Carpa.Collections.IHashObject>("VoucherChargeOff", new Carpa.Collections.HashObject(new string[] { "vchcode" }, new object[] { vchcode }));
		}
		/// <summary>
		/// 异步 VoucherAuditing
		/// </summary>
		public void VoucherAuditing(int vchcode, Carpa.Net.WebServiceSucceedEventHandler<Carpa.Collections.IHashObject> onSuccess)
		{
			// The forward and reverse steps are separate operation names here, "VoucherAuditing"
			// and "VoucherUnAuditing", unlike VoucherCancel, which takes a bool.
			base.Invoke<Carpa.Collections.IHashObject>("VoucherAuditing", new Carpa.Collections.HashObject(new string[] { "vchcode" }, new object[] { vchcode }), onSuccess, null);
		}
		
		/// <summary>
		/// 同步 VoucherAuditing
		/// </summary>
		public Carpa.Collections.IHashObject VoucherAuditing(int vchcode)
		{
			// Returns the IHashObject directly for "VoucherAuditing".
			return base.Invoke<Carpa.Collections.IHashObject>("VoucherAuditing", new Carpa.Collections.HashObject(new string[] { "vchcode" }, new object[] { vchcode }));
		}
		/// <summary>
		/// 异步 VoucherUnAuditing
		/// </summary>
		public void VoucherUnAuditing(int vchcode, Carpa.Net.WebServiceSucceedEventHandler<Carpa.Collections.IHashObject> onSuccess)
		{
			// The counterpart name "VoucherUnAuditing" also sends only "vchcode".
			base.Invoke<Carpa.Collections.IHashObject>("VoucherUnAuditing", new Carpa.Collections.HashObject(new string[] { "vchcode" }, new object[] { vchcode }), onSuccess, null);
		}
		
		/// <summary>
		/// 同步 VoucherUnAuditing
		/// </summary>
		public Carpa.Collections.IHashObject VoucherUnAuditing(int vchcode)
		{
			// Returns the IHashObject directly for "VoucherUnAuditing".
			return base.Invoke<Carpa.Collections.IHashObject>("VoucherUnAuditing", new Carpa.Collections.HashObject(new string[] { "vchcode" }, new object[] { vchcode }));
		}
		/// <summary>
		/// 异步 SubjectNeedCustomItems
		/// </summary>
		public void SubjectNeedCustomItems(int vchcode, Carpa.Net.WebServiceSucceedEventHandler<bool> onSuccess)
		{
			// Sends one "vchcode" entry; the bool result goes to onSuccess.
			base.Invoke<bool>("SubjectNeedCustomItems", new Carpa.Collections.HashObject(new string[] { "vchcode" }, new object[] { vchcode }), onSuccess, null);
		}
		
		/// <summary>
		/// 同步 SubjectNeedCustomItems
		/// </summary>
		public bool SubjectNeedCustomItems(int vchcode)
		{
			// Returns the bool directly under the same key.
			return base.Invoke<bool>("SubjectNeedCustomItems", new Carpa.Collections.HashObject(new string[] { "vchcode" }, new object[] { vchcode }));
		}
		/// <summary>
		/// 异步 VoucherSetError
		/// </summary>
		public void VoucherSetError(int vchcode, bool isSetError, Carpa.Net.WebServiceSucceedEventHandler<Carpa.Collections.IHashObject> onSuccess)
		{
			// Like VoucherCancel, one operation handles both values of the flag, which is sent as
			// "isSetError".
			base.Invoke<Carpa.Collections.IHashObject>("VoucherSetError", new Carpa.Collections.HashObject(new string[] { "vchcode", "isSetError" }, new object[] { vchcode, isSetError }), onSuccess, null);
		}
		
		/// <summary>
		/// 同步 VoucherSetError
		/// </summary>
		public Carpa.Collections.IHashObject VoucherSetError(int vchcode, bool isSetError)
		{
			// Returns the IHashObject directly, with "vchcode" and "isSetError" in matching
			// positions.
			return base.Invoke<Carpa.Collections.IHashObject>("VoucherSetError", new Carpa.Collections.HashObject(new string[] { "vchcode", "isSetError" }, new object[] { vchcode, isSetError }));
		}
		/// <summary>
		/// 异步 GetContrastAtypeId
		/// </summary>
		public void GetContrastAtypeId(string name, Carpa.Net.WebServiceSucceedEventHandler<string> onSuccess)
		{
			// The string name is sent under the key "name", and a string comes back through
			// onSuccess.
			base.Invoke<string>("GetContrastAtypeId", new Carpa.Collections.HashObject(new string[] { "name" }, new object[] { name }), onSuccess, null);
		}
		
		/// <summary>
		/// 同步 GetContrastAtypeId
		/// </summary>
		public string GetContrastAtypeId(string name)
		{
			// Returns the string directly for "GetContrastAtypeId".
			return base.Invoke<string>("GetContrastAtypeId", new Carpa.Collections.HashObject(new string[] { "name" }, new object[] { name }));
		}
		/// <summary>
		/// 异步 GetAtypeForeignInfo
		/// </summary>
		public void GetAtypeForeignInfo(string atypeId, Carpa.Net.WebServiceSucceedEventHandler<Carpa.Collections.IHashObject> onSuccess)
		{
			// Sends "atypeId"; the IHashObject result goes to onSuccess.
			base.Invoke<Carpa.Collections.IHashObject>("GetAtypeForeignInfo", new Carpa.Collections.HashObject(new string[] { "atypeId" }, new object[] { atypeId }), onSuccess, null);
		}
		
		/// <summary>
		/// 同步 GetAtypeForeignInfo
		/// </summary>
		public Carpa.Collections.IHashObject GetAtypeForeignInfo(string atypeId)
		{
			// Returns the IHashObject directly for "GetAtypeForeignInfo".
			return base.Invoke<Carpa.Collections.IHashObject>("GetAtypeForeignInfo", new Carpa.Collections.HashObject(new string[] { "atypeId" }, new object[] { atypeId }));
		}
		/// <summary>
		/// 异步 CheckSubject
		/// </summary>
		public void CheckSubject(string atypeId, bool AShowForeign, Carpa.Net.WebServiceSucceedEventHandler<bool> onSuccess)
		{
			// The keys mix naming styles, "atypeId" and "AShowForeign", and each is sent exactly
			// as spelled here.
			base.Invoke<bool>("CheckSubject", new Carpa.Collections.HashObject(new string[] { "atypeId", "AShowForeign" }, new object[] { atypeId, AShowForeign }), onSuccess, null);
		}
		
		/// <summary>
		/// 同步 CheckSubject
		/// </summary>
		public bool CheckSubject(string atypeId, bool AShowForeign)
		{
			// Returns the bool directly, with the same two keys in the same order.
			return base.Invoke<bool>("CheckSubject", new Carpa.Collections.HashObject(new string[] { "atypeId", "AShowForeign" }, new object[] { atypeId, AShowForeign }));
		}
		/// <summary>
		/// 异步 CheckForeign2
		/// </summary>
		public void CheckForeign2(string atypeId, Carpa.Net.WebServiceSucceedEventHandler<bool> onSuccess)
		{
			// Sends a single "atypeId" entry to "CheckForeign2". That operation is distinct from
			// CheckForeign, which sends an int "AForeignId".
			base.Invoke<bool>("CheckForeign2", new Carpa.Collections.HashObject(new string[] { "atypeId" }, new object[] { atypeId }), onSuccess, null);
		}
		
		/// <summary>
		/// 同步 CheckForeign2
		/// </summary>
		public bool CheckForeign2(string atypeId)
		{
			// Returns the bool directly for "CheckForeign2".
			return base.Invoke<bool>("CheckForeign2", new Carpa.Collections.HashObject(new string[] { "atypeId" }, new object[] { atypeId }));
		}
		/// <summary>
		/// 异步 VoucherCashSign
		/// </summary>
		public void VoucherCashSign(int vchcode, Carpa.Net.WebServiceSucceedEventHandler<Carpa.Collections.IHashObject> onSuccess)
		{
			// Sends only "vchcode" to "VoucherCashSign"; the reverse step below is a separate
			// operation name.
			base.Invoke<Carpa.Collections.IHashObject>("VoucherCashSign", new Carpa.Collections.HashObject(new string[] { "vchcode" }, new object[] { vchcode }), onSuccess, null);
		}
		
		/// <summary>
		/// 同步 VoucherCashSign
		/// </summary>
		public Carpa.Collections.IHashObject VoucherCashSign(int vchcode)
		{
			// Returns the IHashObject directly for "VoucherCashSign".
			return base.Invoke<Carpa.Collections.IHashObject>("VoucherCashSign", new Carpa.Collections.HashObject(new string[] { "vchcode" }, new object[] { vchcode }));
		}
		/// <summary>
		/// 异步 VoucherUnCashSign
		/// </summary>
		public void VoucherUnCashSign(int vchcode, Carpa.Net.WebServiceSucceedEventHandler<Carpa.Collections.IHashObject> onSuccess)
		{
			// "VoucherUnCashSign" takes the same single key as its forward counterpart.
			base.Invoke<Carpa.Collections.IHashObject>("VoucherUnCashSign", new Carpa.Collections.HashObject(new string[] { "vchcode" }, new object[] { vchcode }), onSuccess, null);
		}
		
		/// <summary>
		/// 同步 VoucherUnCashSign
		/// </summary>
		public Carpa.Collections.IHashObject VoucherUnCashSign(int vchcode)
		{
			// Returns the IHashObject directly for "VoucherUnCashSign".
			return base.Invoke<Carpa.Collections.IHashObject>("VoucherUnCashSign", new Carpa.Collections.HashObject(new string[] { "vchcode" }, new object[] { vchcode }));
		}
		/// <summary>
		/// 异步 CheckPeriodIsCheckOut
		/// </summary>
		public void CheckPeriodIsCheckOut(int period, Carpa.Net.WebServiceSucceedEventHandler<bool> onSuccess)
		{
			// The int period is boxed under "period"; the bool result goes to onSuccess.
			base.Invoke<bool>("CheckPeriodIsCheckOut", new Carpa.Collections.HashObject(new string[] { "period" }, new object[] { period }), onSuccess, null);
		}
		
		/// <summary>
		/// 同步 CheckPeriodIsCheckOut
		/// </summary>
		public bool CheckPeriodIsCheckOut(int period)
		{
			// Returns the bool directly under the same key.
			return base.Invoke<bool>("CheckPeriodIsCheckOut", new Carpa.Collections.HashObject(new string[] { "period" }, new object[] { period }));
		}
		/// <summary>
		/// 异步 ImportVoucher
		/// </summary>
		public void ImportVoucher(int mode, int originVchcode, int vchtype, Carpa.Net.WebServiceSucceedEventHandler<Carpa.Collections.IHashObject> onSuccess)
		{
			// Three ints matched by position: "mode" at 0, "originVchcode" at 1, "vchtype" at 2.
			// Because all three are int, argument order at call sites is not checked by the
			// compiler.
			base.Invoke<Carpa.Collections.IHashObject>("ImportVoucher", new Carpa.Collections.HashObject(new string[] { "mode", "originVchcode", "vchtype" }, new object[] { mode, originVchcode, vchtype }), onSuccess, null);
		}
		
		/// <summary>
		/// 同步 ImportVoucher
		/// </summary>
		public Carpa.Collections.IHashObject ImportVoucher(int mode, int originVchcode, int vchtype)
		{
			// Returns the IHashObject directly, with the three codes in the same order.
			return base.Invoke<Carpa.Collections.IHashObject>("ImportVoucher", new Carpa.Collections.HashObject(new string[] { "mode", "originVchcode", "vchtype" }, new object[] { mode, originVchcode, vchtype }));
		}
		/// <summary>
		/// 异步 ATypeIsExists
		/// </summary>
		public void ATypeIsExists(string typeId, Carpa.Net.WebServiceSucceedEventHandler<bool> onSuccess)
		{
			// The key is "typeId" with a capital I, unlike "typeid" in GetOperatorName.
			base.Invoke<bool>("ATypeIsExists", new Carpa.Collections.HashObject(new string[] { "typeId" }, new object[] { typeId }), onSuccess, null);
		}
		
		/// <summary>
		/// 同步 ATypeIsExists
		/// </summary>
		public bool ATypeIsExists(string typeId)
		{
			// Returns the bool directly under "typeId".
			return base.Invoke<bool>("ATypeIsExists", new Carpa.Collections.HashObject(new string[] { "typeId" }, new object[] { typeId }));
		}
		/// <summary>
		/// 异步 LoadGoodsAType
		/// </summary>
		public void LoadGoodsAType(Carpa.Net.WebServiceSucceedEventHandler<System.Collections.IList> onSuccess)
		{
			// No arguments, so an empty HashObject is sent; the IList result goes to onSuccess.
			base.Invoke<System.Collections.IList>("LoadGoodsAType", new Carpa.Collections.HashObject(), onSuccess, null);
		}
		
		/// <summary>
		/// 同步 LoadGoodsAType
		/// </summary>
		public System.Collections.IList LoadGoodsAType()
		{
			// The parameterless return-value form, also sending an empty HashObject.
			return base.Invoke<System.Collections.IList>("LoadGoodsAType", new Carpa.Collections.HashObject());
		}
		/// <summary>
		/// 异步 GetATypeBalanceByVoucher
		/// </summary>
		public void GetATypeBalanceByVoucher(string atypeId, int vchcode, Carpa.Collections.IHashObject param, Carpa.Net.WebServiceSucceedEventHandler<Carpa.Collections.IHashObject> onSuccess)
		{
			// Two scalars plus a caller-built IHashObject nested whole under "param". The contents
			// of param are sent as one value, not spread into separate keys.
			base.Invoke<Carpa.Collections.IHashObject>("GetATypeBalanceByVoucher", new Carpa.Collections.HashObject(new string[] { "atypeId", "vchcode", "param" }, new object[] { atypeId, vchcode, param }), onSuccess, null);
		}
		
		/// <summary>
		/// 同步 GetATypeBalanceByVoucher
		/// </summary>
		public Carpa.Collections.IHashObject GetATypeBalanceByVoucher(string atypeId, int vchcode, Carpa.Collections.IHashObject param)
		{
			// Returns the IHashObject directly, with the same three entries at the same indexes.
			return base.Invoke<Carpa.Collections.IHashObject>("GetATypeBalanceByVoucher", new Carpa.Collections.HashObject(new string[] { "atypeId", "vchcode", "param" }, new object[] { atypeId, vchcode, param }));
		}
		/// <summary>
		/// 异步 VoucherTypeIsExists
		/// </summary>
		public void VoucherTypeIsExists(int voucherType, Carpa.Net.WebServiceSucceedEventHandler<bool> onSuccess)
		{
			// The int voucherType is sent under "voucherType"; the bool result goes to onSuccess.
			base.Invoke<bool>("VoucherTypeIsExists", new Carpa.Collections.HashObject(new string[] { "voucherType" }, new object[] { voucherType }), onSuccess, null);
		}
		
		/// <summary>
		/// 同步 VoucherTypeIsExists
		/// </summary>
		public bool VoucherTypeIsExists(int voucherType)
		{
			// Returns the bool directly for "VoucherTypeIsExists".
			return base.Invoke<bool>("VoucherTypeIsExists", new Carpa.Collections.HashObject(new string[] { "voucherType" }, new object[] { voucherType }));
		}
		/// <summary>
		/// 异步 GetATypeIdByCode
		/// </summary>
		public void GetATypeIdByCode(string userCode, Carpa.Net.WebServiceSucceedEventHandler<string> onSuccess)
		{
			// This and the following ByCode lookups all send a "userCode" key. Only the operation
			// name string decides which lookup runs.
			base.Invoke<string>("GetATypeIdByCode", new Carpa.Collections.HashObject(new string[] { "userCode" }, new object[] { userCode }), onSuccess, null);
		}
		
		/// <summary>
		/// 同步 GetATypeIdByCode
		/// </summary>
		public string GetATypeIdByCode(string userCode)
		{
			// Returns the string directly for "GetATypeIdByCode".
			return base.Invoke<string>("GetATypeIdByCode", new Carpa.Collections.HashObject(new string[] { "userCode" }, new object[] { userCode }));
		}
		/// <summary>
		/// 异步 GetDepartmentIdByCode
		/// </summary>
		public void GetDepartmentIdByCode(string userCode, Carpa.Net.WebServiceSucceedEventHandler<string> onSuccess)
		{
			// Same "userCode" key, sent to "GetDepartmentIdByCode".
			base.Invoke<string>("GetDepartmentIdByCode", new Carpa.Collections.HashObject(new string[] { "userCode" }, new object[] { userCode }), onSuccess, null);
		}
		
		/// <summary>
		/// 同步 GetDepartmentIdByCode
		/// </summary>
		public string GetDepartmentIdByCode(string userCode)
		{
			// Returns the string directly for "GetDepartmentIdByCode".
			return base.Invoke<string>("GetDepartmentIdByCode", new Carpa.Collections.HashObject(new string[] { "userCode" }, new object[] { userCode }));
		}
		/// <summary>
		/// 异步 GetEmployeeIdByCode
		/// </summary>
		public void GetEmployeeIdByCode(string userCode, Carpa.Net.WebServiceSucceedEventHandler<string> onSuccess)
		{
			// Same "userCode" key, sent to "GetEmployeeIdByCode".
			base.Invoke<string>("GetEmployeeIdByCode", new Carpa.Collections.HashObject(new string[] { "userCode" }, new object[] { userCode }), onSuccess, null);
		}
		
		/// <summary>
		/// 同步 GetEmployeeIdByCode
		/// </summary>
		public string GetEmployeeIdByCode(string userCode)
		{
			// Returns the string directly for "GetEmployeeIdByCode".
			return base.Invoke<string>("GetEmployeeIdByCode", new Carpa.Collections.HashObject(new string[] { "userCode" }, new object[] { userCode }));
		}
		/// <summary>
		/// 异步 GetBTypeIdByCode
		/// </summary>
		public void GetBTypeIdByCode(string userCode, bool isClient, Carpa.Net.WebServiceSucceedEventHandler<string> onSuccess)
		{
			// The only ByCode lookup with a second entry: the bool isClient, sent at index 1 after
			// "userCode".
			base.Invoke<string>("GetBTypeIdByCode", new Carpa.Collections.HashObject(new string[] { "userCode", "isClient" }, new object[] { userCode, isClient }), onSuccess, null);
		}
		
		/// <summary>
		/// 同步 GetBTypeIdByCode
		/// </summary>
		public string GetBTypeIdByCode(string userCode, bool isClient)
		{
			// Returns the string directly, with "userCode" and "isClient" in the same order.
			return base.Invoke<string>("GetBTypeIdByCode", new Carpa.Collections.HashObject(new string[] { "userCode", "isClient" }, new object[] { userCode, isClient }));
		}
		/// <summary>
		/// 异步 GetSettleIdByCode
		/// </summary>
		public void GetSettleIdByCode(string userCode, Carpa.Net.WebServiceSucceedEventHandler<string> onSuccess)
		{
			// Same "userCode" key, sent to "GetSettleIdByCode".
			base.Invoke<string>("GetSettleIdByCode", new Carpa.Collections.HashObject(new string[] { "userCode" }, new object[] { userCode }), onSuccess, null);
		}
		
		/// <summary>
		/// 同步 GetSettleIdByCode
		/// </summary>
		public string GetSettleIdByCode(string userCode)
		{
			// Returns the string directly for "GetSettleIdByCode".
			return base.Invoke<string>("GetSettleIdByCode", new Carpa.Collections.HashObject(new string[] { "userCode" }, new object[] { userCode }));
		}
		/// <summary>
		/// 异步 GetMTypeIdByCode
		/// </summary>
		public void GetMTypeIdByCode(string userCode, Carpa.Net.WebServiceSucceedEventHandler<string> onSuccess)
		{
			// Same "userCode" key, sent to "GetMTypeIdByCode".
			base.Invoke<string>("GetMTypeIdByCode", new Carpa.Collections.HashObject(new string[] { "userCode" }, new object[] { userCode }), onSuccess, null);
		}
		
		/// <summary>
		/// 同步 GetMTypeIdByCode
		/// </summary>
		public string GetMTypeIdByCode(string userCode)
		{
			// Returns the string directly for "GetMTypeIdByCode".
			return base.Invoke<string>("GetMTypeIdByCode", new Carpa.Collections.HashObject(new string[] { "userCode" }, new object[] { userCode }));
		}
		/// <summary>
		/// 异步 GetATypeInfo
		/// </summary>
		public void GetATypeInfo(string typeId, Carpa.Net.WebServiceSucceedEventHandler<Carpa.Collections.IHashObject> onSuccess)
		{
			// Sends "typeId" and hands the IHashObject result to onSuccess.
			base.Invoke<Carpa.Collections.IHashObject>("GetATypeInfo", new Carpa.Collections.HashObject(new string[] { "typeId" }, new object[] { typeId }), onSuccess, null);
		}
		
		/// <summary>
		/// 同步 GetATypeInfo
		/// </summary>
		public Carpa.Collections.IHashObject GetATypeInfo(string typeId)
		{
			// Returns the IHashObject directly for "GetATypeInfo".
			return base.Invoke<Carpa.Collections.IHashObject>("GetATypeInfo", new Carpa.Collections.HashObject(new string[] { "typeId" }, new object[] { typeId }));
		}
		/// <summary>
		/// 异步 FixVoucherPeriod
		/// </summary>
		public void FixVoucherPeriod(int SourceVchcode, int nPeriod, Carpa.Net.WebServiceSucceedEventHandler<int> onSuccess)
		{
			// The keys "SourceVchcode" and "nPeriod" keep their own capitalisation, and both
			// values are int, so argument order matters.
			base.Invoke<int>("FixVoucherPeriod", new Carpa.Collections.HashObject(new string[] { "SourceVchcode", "nPeriod" }, new object[] { SourceVchcode, nPeriod }), onSuccess, null);
		}
		
		/// <summary>
		/// 同步 FixVoucherPeriod
		/// </summary>
		public int FixVoucherPeriod(int SourceVchcode, int nPeriod)
		{
			// Returns the int directly, with the same two keys in the same positions.
			return base.Invoke<int>("FixVoucherPeriod", new Carpa.Collections.HashObject(new string[] { "SourceVchcode", "nPeriod" }, new object[] { SourceVchcode, nPeriod }));
		}
		/// <summary>
		/// 异步 DateToSixPeriod
		/// </summary>
		public void DateToSixPeriod(string ADate, Carpa.Net.WebServiceSucceedEventHandler<int> onSuccess)
		{
			// The date string is sent under "ADate" unchanged; the int result goes to onSuccess.
			base.Invoke<int>("DateToSixPeriod", new Carpa.Collections.HashObject(new string[] { "ADate" }, new object[] { ADate }), onSuccess, null);
		}
		
		/// <summary>
		/// 同步 DateToSixPeriod
		/// </summary>
		public int DateToSixPeriod(string ADate)
		{
			// Returns the int directly for "DateToSixPeriod".
			return base.Invoke<int>("DateToSixPeriod", new Carpa.Collections.HashObject(new string[] { "ADate" }, new object[] { ADate }));
		}
		/// <summary>
		/// 异步 GetAccountDateEnds
		/// </summary>
		public void GetAccountDateEnds(Carpa.Net.WebServiceSucceedEventHandler<Carpa.Collections.IHashObject> onSuccess)
		{
			// No arguments, so an empty HashObject is sent; the IHashObject result goes to
			// onSuccess.
			base.Invoke<Carpa.Collections.IHashObject>("GetAccountDateEnds", new Carpa.Collections.HashObject(), onSuccess, null);
		}
		
		/// <summary>
		/// 同步 GetAccountDateEnds
		/// </summary>
		public Carpa.Collections.IHashObject GetAccountDateEnds()
		{
			// The parameterless return-value form of "GetAccountDateEnds".
			return base.Invoke<Carpa.Collections.IHashObject>("GetAccountDateEnds", new Carpa.Collections.HashObject());
		}
		/// <summary>
		/// 异步 GetCheckOutDate
		/// </summary>
		public void GetCheckOutDate(Carpa.Net.WebServiceSucceedEventHandler<string> onSuccess)
		{
			// No arguments; the string result goes to onSuccess.
			base.Invoke<string>("GetCheckOutDate", new Carpa.Collections.HashObject(), onSuccess, null);
		}
		
		/// <summary>
		/// 同步 GetCheckOutDate
		/// </summary>
		public string GetCheckOutDate()
		{
			// Returns the string directly for "GetCheckOutDate".
			return base.Invoke<string>("GetCheckOutDate", new Carpa.Collections.HashObject());
		}
		/// <summary>
		/// 异步 VoucherCashed
		/// </summary>
		public void VoucherCashed(int Vchcode, Carpa.Net.WebServiceSucceedEventHandler<Carpa.Collections.IHashObject> onSuccess)
		{
			// The key here is "Vchcode" with a capital V, unlike the "vchcode" sent by most other
			// operations. The literal must keep that case.
			base.Invoke<Carpa.Collections.IHashObject>("VoucherCashed", new Carpa.Collections.HashObject(new string[] { "Vchcode" }, new object[] { Vchcode }), onSuccess, null);
		}
		
		/// <summary>
		/// 同步 VoucherCashed
		/// </summary>
		public Carpa.Collections.IHashObject VoucherCashed(int Vchcode)
		{
			// Returns the IHashObject directly, again under "Vchcode".
			return base.Invoke<Carpa.Collections.IHashObject>("VoucherCashed", new Carpa.Collections.HashObject(new string[] { "Vchcode" }, new object[] { Vchcode }));
		}
		/// <summary>
		/// 异步 VoucherExists
		/// </summary>
		public void VoucherExists(int vchcode, Carpa.Net.WebServiceSucceedEventHandler<bool> onSuccess)
		{
			// Sends "vchcode"; the bool result goes to onSuccess.
			base.Invoke<bool>("VoucherExists", new Carpa.Collections.HashObject(new string[] { "vchcode" }, new object[] { vchcode }), onSuccess, null);
		}
		
		/// <summary>
		/// 同步 VoucherExists
		/// </summary>
		public bool VoucherExists(int vchcode)
		{
			// Returns the bool directly for "VoucherExists".
			return base.Invoke<bool>("VoucherExists", new Carpa.Collections.HashObject(new string[] { "vchcode" }, new object[] { vchcode }));
		}
		/// <summary>
		/// 异步 GetVoucherCashOver
		/// </summary>
		public void GetVoucherCashOver(int AVchcode, Carpa.Net.WebServiceSucceedEventHandler<bool> onSuccess)
		{
			// Sends "AVchcode"; the bool result goes to onSuccess.
			base.Invoke<bool>("GetVoucherCashOver", new Carpa.Collections.HashObject(new string[] { "AVchcode" }, new object[] { AVchcode }), onSuccess, null);
		}
		
		/// <summary>
		/// 同步 GetVoucherCashOver
		/// </summary>
		public bool GetVoucherCashOver(int AVchcode)
		{
			// Returns the bool directly for "GetVoucherCashOver".
			return base.Invoke<bool>("GetVoucherCashOver", new Carpa.Collections.HashObject(new string[] { "AVchcode" }, new object[] { AVchcode }));
		}
		/// <summary>
		/// 异步 GetForeignInfo
		/// </summary>
		public void GetForeignInfo(int AForeignId, int APeriod, Carpa.Net.WebServiceSucceedEventHandler<Carpa.Collections.IHashObject> onSuccess)
		{
			// "AForeignId" goes at index 0 and "APeriod" at index 1. Both are int, so order at
			// call sites matters.
			base.Invoke<Carpa.Collections.IHashObject>("GetForeignInfo", new Carpa.Collections.HashObject(new string[] { "AForeignId", "APeriod" }, new object[] { AForeignId, APeriod }), onSuccess, null);
		}
		
		/// <summary>
		/// 同步 GetForeignInfo
		/// </summary>
		public Carpa.Collections.IHashObject GetForeignInfo(int AForeignId, int APeriod)
		{
			// Returns the IHashObject directly, with the same key order.
			return base.Invoke<Carpa.Collections.IHashObject>("GetForeignInfo", new Carpa.Collections.HashObject(new string[] { "AForeignId", "APeriod" }, new object[] { AForeignId, APeriod }));
		}
		/// <summary>
		/// 异步 CheckForeign
		/// </summary>
		public void CheckForeign(int AForeignId, Carpa.Net.WebServiceSucceedEventHandler<bool> onSuccess)
		{
			// Sends the int "AForeignId", unlike CheckForeign2, which sends a string "atypeId".
			base.Invoke<bool>("CheckForeign", new Carpa.Collections.HashObject(new string[] { "AForeignId" }, new object[] { AForeignId }), onSuccess, null);
		}
		
		/// <summary>
		/// 同步 CheckForeign
		/// </summary>
		public bool CheckForeign(int AForeignId)
		{
			// Returns the bool directly for "CheckForeign".
			return base.Invoke<bool>("CheckForeign", new Carpa.Collections.HashObject(new string[] { "AForeignId" }, new object[] { AForeignId }));
		}
		/// <summary>
		/// 异步 GetRedVoucherCode
		/// </summary>
		public void GetRedVoucherCode(int AVchcode, Carpa.Net.WebServiceSucceedEventHandler<int> onSuccess)
		{
			// Sends "AVchcode"; the int result goes to onSuccess.
			base.Invoke<int>("GetRedVoucherCode", new Carpa.Collections.HashObject(new string[] { "AVchcode" }, new object[] { AVchcode }), onSuccess, null);
		}
		
		/// <summary>
		/// 同步 GetRedVoucherCode
		/// </summary>
		public int GetRedVoucherCode(int AVchcode)
		{
			// Returns the int directly for "GetRedVoucherCode".
			return base.Invoke<int>("GetRedVoucherCode", new Carpa.Collections.HashObject(new string[] { "AVchcode" }, new object[] { AVchcode }));
		}
		/// <summary>
		/// 异步 GetLinkVoucherCode
		/// </summary>
		public void GetLinkVoucherCode(int AVchcode, Carpa.Net.WebServiceSucceedEventHandler<int> onSuccess)
		{
			// Same single "AVchcode" key as GetRedVoucherCode, but a different operation name.
			base.Invoke<int>("GetLinkVoucherCode", new Carpa.Collections.HashObject(new string[] { "AVchcode" }, new object[] { AVchcode }), onSuccess, null);
		}
		
		/// <summary>
		/// 同步 GetLinkVoucherCode
		/// </summary>
		public int GetLinkVoucherCode(int AVchcode)
		{
			// Returns the int directly for "GetLinkVoucherCode".
			return base.Invoke<int>("GetLinkVoucherCode", new Carpa.Collections.HashObject(new string[] { "AVchcode" }, new object[] { AVchcode }));
		}
		/// <summary>
		/// 异步 SaveOfterVoucher
		/// </summary>
		public void SaveOfterVoucher(string number, string explain, int qty, int vtid, int id, string xml, Carpa.Net.WebServiceSucceedEventHandler onSuccess)
		{
			// The only operation without a return-value overload. It calls the non-generic Invoke
			// with a non-generic handler, so no result type is declared here. Six entries are
			// matched by position, from "number" at 0 to "xml" at 5. Three ints sit among them, so
			// argument order at call sites is easy to get wrong.
			base.Invoke("SaveOfterVoucher", new Carpa.Collections.HashObject(new string[] { "number", "explain", "qty", "vtid", "id", "xml" }, new object[] { number, explain, qty, vtid, id, xml }), onSuccess, null);
		}
	}
}
