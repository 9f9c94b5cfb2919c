/*
 * Base proxy that turns each C# call into a named remote operation by passing an operation-name
 * string and a HashObject of arguments to the inherited Invoke. Each operation has two overloads.
 * One passes a WebServiceSucceedEventHandler plus null as the final argument and returns nothing.
 * The other returns Invoke's result directly, typed by Invoke's type argument. No state is kept
 * here beyond what the constructor hands to PageServiceProxy. The operation name sent is the
 * string literal, not the C# method name, so renaming a method here leaves the remote call
 * unchanged.
 */
using System.Collections;
using System.Collections.Generic;
using Carpa.Collections;
using Carpa.Net;

namespace IndustryTradeServer.FAManage.Common.Proxy
{
	/// <summary>
	/// FAManage Service Proxy.
	/// </summary>
	public abstract class FAManageServiceProxy : PageServiceProxy
	{
		/// <summary>
		/// Receives the service path from the subclass chain; this class adds no fields of its own.
		/// </summary>
		protected FAManageServiceProxy(string servicePath) : base(servicePath) {}
		
			/// <summary>
			/// Operations with no arguments still pass an empty HashObject rather than null.
			/// </summary>
			public void GetPeriod(WebServiceSucceedEventHandler<int> onSuccess) {
			base.Invoke<int>("GetPeriod", new HashObject(), onSuccess, null);
		}

		public int GetPeriod() {
            return base.Invoke<int>("GetPeriod", new HashObject());
		}
	
			public void GetSysValue(string name, WebServiceSucceedEventHandler<string> onSuccess) {
			base.Invoke<string>("GetSysValue", new HashObject(new string [] { "name" }, new object [] { name }), onSuccess, null);
		}

		public string GetSysValue(string name) {
            return base.Invoke<string>("GetSysValue", new HashObject(new string [] { "name" }, new object [] { name }));
		}
	
			/// <summary>
			/// Reads a bool keyed by the integer conId; SetSysCon below sends the same key name
			/// plus a "value" key.
			/// </summary>
			public void GetSysCon(int conId, WebServiceSucceedEventHandler<bool> onSuccess) {
			base.Invoke<bool>("GetSysCon", new HashObject(new string [] { "conId" }, new object [] { conId }), onSuccess, null);
		}

		public bool GetSysCon(int conId) {
            return base.Invoke<bool>("GetSysCon", new HashObject(new string [] { "conId" }, new object [] { conId }));
		}
	
			/// <summary>
			/// The two arrays pair by position: "conId" goes with conId and "value" with value, so
			/// both arrays must change together if a parameter is added or reordered.
			/// </summary>
			public void SetSysCon(int conId, bool value, WebServiceSucceedEventHandler onSuccess) {
			base.Invoke("SetSysCon", new HashObject(new string [] { "conId","value" }, new object [] { conId,value }), onSuccess, null);
		}

		public void SetSysCon(int conId, bool value) {
			base.Invoke("SetSysCon", new HashObject(new string [] { "conId","value" }, new object [] { conId,value }));
		}
	
			/// <summary>
			/// Returns an IHashObject whose keys come from the remote side; the proxy does not
			/// inspect it.
			/// </summary>
			public void CurrPeriodToDate(WebServiceSucceedEventHandler<IHashObject> onSuccess) {
			base.Invoke<IHashObject>("CurrPeriodToDate", new HashObject(), onSuccess, null);
		}

		public IHashObject CurrPeriodToDate() {
            return base.Invoke<IHashObject>("CurrPeriodToDate", new HashObject());
		}
	
			/// <summary>
			/// The key here is "nPeriod", while PeriodToStartDate and PeriodToEndDate below use
			/// "period"; each string must match what its remote operation expects.
			/// </summary>
			public void PeriodToDates(int nPeriod, WebServiceSucceedEventHandler<IHashObject> onSuccess) {
			base.Invoke<IHashObject>("PeriodToDates", new HashObject(new string [] { "nPeriod" }, new object [] { nPeriod }), onSuccess, null);
		}

		public IHashObject PeriodToDates(int nPeriod) {
            return base.Invoke<IHashObject>("PeriodToDates", new HashObject(new string [] { "nPeriod" }, new object [] { nPeriod }));
		}
	
			public void PeriodToStartDate(int period, WebServiceSucceedEventHandler<string> onSuccess) {
			base.Invoke<string>("PeriodToStartDate", new HashObject(new string [] { "period" }, new object [] { period }), onSuccess, null);
		}

		public string PeriodToStartDate(int period) {
            return base.Invoke<string>("PeriodToStartDate", new HashObject(new string [] { "period" }, new object [] { period }));
		}
	
			public void PeriodToEndDate(int period, WebServiceSucceedEventHandler<string> onSuccess) {
			base.Invoke<string>("PeriodToEndDate", new HashObject(new string [] { "period" }, new object [] { period }), onSuccess, null);
		}

		public string PeriodToEndDate(int period) {
            return base.Invoke<string>("PeriodToEndDate", new HashObject(new string [] { "period" }, new object [] { period }));
		}
	
			/// <summary>
			/// Both arguments are sent as strings; operatorId is passed through as given, with no
			/// default filled in for null.
			/// </summary>
			public void CheckFunction(string funName, string operatorId, WebServiceSucceedEventHandler<bool> onSuccess) {
			base.Invoke<bool>("CheckFunction", new HashObject(new string [] { "funName","operatorId" }, new object [] { funName,operatorId }), onSuccess, null);
		}

		public bool CheckFunction(string funName, string operatorId) {
            return base.Invoke<bool>("CheckFunction", new HashObject(new string [] { "funName","operatorId" }, new object [] { funName,operatorId }));
		}
	
			/// <summary>
			/// GetLimit and GetDetailLimitString send the same "functionNo" key but ask for a bool
			/// and a string result respectively.
			/// </summary>
			public void GetLimit(int functionNo, WebServiceSucceedEventHandler<bool> onSuccess) {
			base.Invoke<bool>("GetLimit", new HashObject(new string [] { "functionNo" }, new object [] { functionNo }), onSuccess, null);
		}

		public bool GetLimit(int functionNo) {
            return base.Invoke<bool>("GetLimit", new HashObject(new string [] { "functionNo" }, new object [] { functionNo }));
		}
	
			public void GetDetailLimitString(int functionNo, WebServiceSucceedEventHandler<string> onSuccess) {
			base.Invoke<string>("GetDetailLimitString", new HashObject(new string [] { "functionNo" }, new object [] { functionNo }), onSuccess, null);
		}

		public string GetDetailLimitString(int functionNo) {
            return base.Invoke<string>("GetDetailLimitString", new HashObject(new string [] { "functionNo" }, new object [] { functionNo }));
		}
	
			/// <summary>
			/// ATypeHasRights, BTypeHasRights and DepartmentHasRights all send their argument under
			/// the same key "typeId"; only the operation name tells the calls apart.
			/// </summary>
			public void ATypeHasRights(string typeId, WebServiceSucceedEventHandler<bool> onSuccess) {
			base.Invoke<bool>("ATypeHasRights", new HashObject(new string [] { "typeId" }, new object [] { typeId }), onSuccess, null);
		}

		public bool ATypeHasRights(string typeId) {
            return base.Invoke<bool>("ATypeHasRights", new HashObject(new string [] { "typeId" }, new object [] { typeId }));
		}
	
			public void BTypeHasRights(string typeId, WebServiceSucceedEventHandler<bool> onSuccess) {
			base.Invoke<bool>("BTypeHasRights", new HashObject(new string [] { "typeId" }, new object [] { typeId }), onSuccess, null);
		}

		public bool BTypeHasRights(string typeId) {
            return base.Invoke<bool>("BTypeHasRights", new HashObject(new string [] { "typeId" }, new object [] { typeId }));
		}
	
			public void DepartmentHasRights(string typeId, WebServiceSucceedEventHandler<bool> onSuccess) {
			base.Invoke<bool>("DepartmentHasRights", new HashObject(new string [] { "typeId" }, new object [] { typeId }), onSuccess, null);
		}

		public bool DepartmentHasRights(string typeId) {
            return base.Invoke<bool>("DepartmentHasRights", new HashObject(new string [] { "typeId" }, new object [] { typeId }));
		}
	
			public void GetATypeName(string typeId, WebServiceSucceedEventHandler<string> onSuccess) {
			base.Invoke<string>("GetATypeName", new HashObject(new string [] { "typeId" }, new object [] { typeId }), onSuccess, null);
		}

		public string GetATypeName(string typeId) {
            return base.Invoke<string>("GetATypeName", new HashObject(new string [] { "typeId" }, new object [] { typeId }));
		}
	
			/// <summary>
			/// Both bounds travel as separate keys, "AStartPeriod" and "AEndPeriod". Nothing here
			/// checks that the start does not exceed the end, and the IList result is returned
			/// untyped.
			/// </summary>
			public void GetBetweenPeriods(int AStartPeriod, int AEndPeriod, WebServiceSucceedEventHandler<IList> onSuccess) {
			base.Invoke<IList>("GetBetweenPeriods", new HashObject(new string [] { "AStartPeriod","AEndPeriod" }, new object [] { AStartPeriod,AEndPeriod }), onSuccess, null);
		}

		public IList GetBetweenPeriods(int AStartPeriod, int AEndPeriod) {
            return base.Invoke<IList>("GetBetweenPeriods", new HashObject(new string [] { "AStartPeriod","AEndPeriod" }, new object [] { AStartPeriod,AEndPeriod }));
		}
	
			/// <summary>
			/// Takes no arguments and sends an empty HashObject; the bool comes straight from
			/// Invoke&lt;bool&gt;.
			/// </summary>
			public void IsYearClose(WebServiceSucceedEventHandler<bool> onSuccess) {
			base.Invoke<bool>("IsYearClose", new HashObject(), onSuccess, null);
		}

		public bool IsYearClose() {
            return base.Invoke<bool>("IsYearClose", new HashObject());
		}
	
			/// <summary>
			/// nPeriod is sent as given; the proxy itself does no arithmetic on it.
			/// </summary>
			public void GetPrePeriod(int nPeriod, WebServiceSucceedEventHandler<int> onSuccess) {
			base.Invoke<int>("GetPrePeriod", new HashObject(new string [] { "nPeriod" }, new object [] { nPeriod }), onSuccess, null);
		}

		public int GetPrePeriod(int nPeriod) {
            return base.Invoke<int>("GetPrePeriod", new HashObject(new string [] { "nPeriod" }, new object [] { nPeriod }));
		}
	
			/// <summary>
			/// Dates go over as strings, so ADate keeps whatever format the caller supplies; the
			/// proxy does no parsing or conversion.
			/// </summary>
			public void DateToPeriod(string ADate, WebServiceSucceedEventHandler<int> onSuccess) {
			base.Invoke<int>("DateToPeriod", new HashObject(new string [] { "ADate" }, new object [] { ADate }), onSuccess, null);
		}

		public int DateToPeriod(string ADate) {
            return base.Invoke<int>("DateToPeriod", new HashObject(new string [] { "ADate" }, new object [] { ADate }));
		}
	
			/// <summary>
			/// Takes two date strings and returns a string; as with DateToPeriod, neither date is
			/// parsed or validated before the call.
			/// </summary>
			public void GetDatesYear(string ABeginDate, string AEndDate, WebServiceSucceedEventHandler<string> onSuccess) {
			base.Invoke<string>("GetDatesYear", new HashObject(new string [] { "ABeginDate","AEndDate" }, new object [] { ABeginDate,AEndDate }), onSuccess, null);
		}

		public string GetDatesYear(string ABeginDate, string AEndDate) {
            return base.Invoke<string>("GetDatesYear", new HashObject(new string [] { "ABeginDate","AEndDate" }, new object [] { ABeginDate,AEndDate }));
		}
	}
}
