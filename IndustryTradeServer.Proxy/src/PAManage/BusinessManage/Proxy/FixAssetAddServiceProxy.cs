/*
 * Binds a PageServiceProxy subclass to the FixAssetAddService path and exposes 28 remote calls, 26
 * of them as pairs. In each pair, a void overload hands the typed result to onSuccess and a
 * blocking overload returns it. The other two, FixedAssetChangeAddDevalue and SaveSide, exist only
 * in callback form and use the non-generic Invoke. Each method names its service with a string
 * equal to its own method name and puts its arguments into a HashObject under their parameter
 * names; calls without input send an empty HashObject. The class declares no fields of its own.
 */
using Carpa.Net;
using Carpa.Collections;
using System.Collections;
using System;
using System.Collections.Generic;

namespace IndustryTradeServer.PAManage.BusinessManage.Proxy
{
	/// <summary>
	/// Interface Proxy class implementation.
	/// </summary>
	public class FixAssetAddServiceProxy : PageServiceProxy 
	{
		/// <summary>
		/// The only configuration is this fixed path string handed to the base constructor; nothing
		/// else is set per instance.
		/// </summary>
		public FixAssetAddServiceProxy(): base("IndustryTradeServer/IndustryTradeServer.PAManage.BusinessManage.FixAssetAddService.ajax")
		{
		}
		
		#region CheckBiaoHaoExists
		
		/// <summary>
		/// Commonly
		/// </summary>
		public void CheckBiaoHaoExists( string BH, int ipubcode, WebServiceSucceedEventHandler<bool> onSuccess ) 
		{
			// Two arguments travel together: BH as a string and ipubcode as an int, which is boxed
			// when placed in the object array. The bool answer comes back through onSuccess.
			string service = "CheckBiaoHaoExists";
			string[] paramNames = new string[] { "BH", "ipubcode" };
			object[] paramValues = new object[] { BH, ipubcode };
			this.Invoke<bool>(service, new HashObject(paramNames, paramValues), onSuccess, null);
		}

		/// <summary>
		/// Synchronously
		/// </summary>
		public bool CheckBiaoHaoExists( string BH, int ipubcode ) 
		{
			// The blocking form builds the same payload, so both overloads must be edited together
			// if a parameter is added or renamed.
			string service = "CheckBiaoHaoExists";
			string[] paramNames = new string[] { "BH", "ipubcode" };
			object[] paramValues = new object[] { BH, ipubcode };
			return this.Invoke<bool>(service, new HashObject(paramNames, paramValues));
		}

		#endregion

		#region CheckGDAccount
		
		/// <summary>
		/// Commonly
		/// </summary>
		public void CheckGDAccount( int orderno, WebServiceSucceedEventHandler<bool> onSuccess ) 
		{
			// orderno is sent as a boxed int under its own name, and the bool result is passed to
			// onSuccess rather than returned.
			string service = "CheckGDAccount";
			string[] paramNames = new string[] { "orderno" };
			object[] paramValues = new object[] { orderno };
			this.Invoke<bool>(service, new HashObject(paramNames, paramValues), onSuccess, null);
		}

		/// <summary>
		/// Synchronously
		/// </summary>
		public bool CheckGDAccount( int orderno ) 
		{
			string service = "CheckGDAccount";
			string[] paramNames = new string[] { "orderno" };
			object[] paramValues = new object[] { orderno };
			return this.Invoke<bool>(service, new HashObject(paramNames, paramValues));
		}

		#endregion

		#region GetMaxPeriod
		
		/// <summary>
		/// Commonly
		/// </summary>
		public void GetMaxPeriod( WebServiceSucceedEventHandler<int> onSuccess ) 
		{
			// No arguments are needed, yet a fresh empty HashObject is built on each call instead
			// of sharing one or passing null.
			this.Invoke<int>("GetMaxPeriod", new HashObject(), onSuccess, null);
		}

		/// <summary>
		/// Synchronously
		/// </summary>
		public int GetMaxPeriod() 
		{
			// The int returned is whatever Invoke<int> yields for "GetMaxPeriod"; this proxy does
			// no checking or conversion.
			return this.Invoke<int>("GetMaxPeriod", new HashObject());
		}

		#endregion

		#region CheckGDExist
		
		/// <summary>
		/// Commonly
		/// </summary>
		public void CheckGDExist( int i, WebServiceSucceedEventHandler<bool> onSuccess ) 
		{
			// The key is the one-letter name "i", matching the parameter; renaming the C#
			// parameter would not change this string.
			string service = "CheckGDExist";
			string[] paramNames = new string[] { "i" };
			object[] paramValues = new object[] { i };
			this.Invoke<bool>(service, new HashObject(paramNames, paramValues), onSuccess, null);
		}

		/// <summary>
		/// Synchronously
		/// </summary>
		public bool CheckGDExist( int i ) 
		{
			// This overload sends the same key "i" and boxed int as the callback overload, but
			// returns the bool instead of calling onSuccess.
			string service = "CheckGDExist";
			string[] paramNames = new string[] { "i" };
			object[] paramValues = new object[] { i };
			return this.Invoke<bool>(service, new HashObject(paramNames, paramValues));
		}

		#endregion

		#region CheckIniOver
		
		/// <summary>
		/// Commonly
		/// </summary>
		public void CheckIniOver( WebServiceSucceedEventHandler<bool> onSuccess ) 
		{
			// Callback form with no input; the bool reaches the caller only inside onSuccess.
			this.Invoke<bool>("CheckIniOver", new HashObject(), onSuccess, null);
		}

		/// <summary>
		/// Synchronously
		/// </summary>
		public bool CheckIniOver() 
		{
			// Blocking counterpart: returns the bool exactly as Invoke<bool> gives it.
			return this.Invoke<bool>("CheckIniOver", new HashObject());
		}

		#endregion

		#region GetDRec
		
		/// <summary>
		/// Commonly
		/// </summary>
		public void GetDRec( string TypeID, WebServiceSucceedEventHandler<int> onSuccess ) 
		{
			// TypeID is a string even though the result is an int, so the caller passes text and
			// receives an int.
			string service = "GetDRec";
			string[] paramNames = new string[] { "TypeID" };
			object[] paramValues = new object[] { TypeID };
			this.Invoke<int>(service, new HashObject(paramNames, paramValues), onSuccess, null);
		}

		/// <summary>
		/// Synchronously
		/// </summary>
		public int GetDRec( string TypeID ) 
		{
			string service = "GetDRec";
			string[] paramNames = new string[] { "TypeID" };
			object[] paramValues = new object[] { TypeID };
			return this.Invoke<int>(service, new HashObject(paramNames, paramValues));
		}

		#endregion

		#region GetFixDetail
		
		/// <summary>
		/// Commonly
		/// </summary>
		public void GetFixDetail( int i, WebServiceSucceedEventHandler<IHashObject> onSuccess ) 
		{
			// An int goes out and a whole IHashObject comes back, unlike the scalar answers of
			// most other calls in this class.
			string service = "GetFixDetail";
			string[] paramNames = new string[] { "i" };
			object[] paramValues = new object[] { i };
			this.Invoke<IHashObject>(service, new HashObject(paramNames, paramValues), onSuccess, null);
		}

		/// <summary>
		/// Synchronously
		/// </summary>
		public IHashObject GetFixDetail( int i ) 
		{
			string service = "GetFixDetail";
			string[] paramNames = new string[] { "i" };
			object[] paramValues = new object[] { i };
			return this.Invoke<IHashObject>(service, new HashObject(paramNames, paramValues));
		}

		#endregion

		#region GetloginDate
		
		/// <summary>
		/// Commonly
		/// </summary>
		public void GetloginDate( WebServiceSucceedEventHandler<string> onSuccess ) 
		{
			// The date is delivered as a string, not a DateTime, so this proxy leaves any parsing
			// to the caller.
			this.Invoke<string>("GetloginDate", new HashObject(), onSuccess, null);
		}

		/// <summary>
		/// Synchronously
		/// </summary>
		public string GetloginDate() 
		{
			// Returns the string unchanged; whatever Invoke returns, including null, is passed
			// straight to the caller.
			return this.Invoke<string>("GetloginDate", new HashObject());
		}

		#endregion

		#region CheckSideExist
		
		/// <summary>
		/// Commonly
		/// </summary>
		public void CheckSideExist( int i, WebServiceSucceedEventHandler<int> onSuccess ) 
		{
			// Despite the Check prefix, this call is typed int, not bool, so callers must compare
			// the number rather than test it as true or false.
			string service = "CheckSideExist";
			string[] paramNames = new string[] { "i" };
			object[] paramValues = new object[] { i };
			this.Invoke<int>(service, new HashObject(paramNames, paramValues), onSuccess, null);
		}

		/// <summary>
		/// Synchronously
		/// </summary>
		public int CheckSideExist( int i ) 
		{
			string service = "CheckSideExist";
			string[] paramNames = new string[] { "i" };
			object[] paramValues = new object[] { i };
			// Returns the int as is, so a caller testing for existence must decide which values
			// count as present.
			return this.Invoke<int>(service, new HashObject(paramNames, paramValues));
		}

		#endregion

		#region GetSide
		
		/// <summary>
		/// Commonly
		/// </summary>
		public void GetSide( int i, WebServiceSucceedEventHandler<IList> onSuccess ) 
		{
			// The result is a non-generic IList, and this proxy does not fix its element type, so
			// callers cast each entry themselves.
			string service = "GetSide";
			string[] paramNames = new string[] { "i" };
			object[] paramValues = new object[] { i };
			this.Invoke<IList>(service, new HashObject(paramNames, paramValues), onSuccess, null);
		}

		/// <summary>
		/// Synchronously
		/// </summary>
		public IList GetSide( int i ) 
		{
			string service = "GetSide";
			string[] paramNames = new string[] { "i" };
			object[] paramValues = new object[] { i };
			// Blocking form; the returned IList is the object Invoke returns, and no copy is made
			// here.
			return this.Invoke<IList>(service, new HashObject(paramNames, paramValues));
		}

		#endregion

		#region GetCurrentPeriod
		
		/// <summary>
		/// Commonly
		/// </summary>
		public void GetCurrentPeriod( WebServiceSucceedEventHandler<int> onSuccess ) 
		{
			// Like GetMaxPeriod, this sends an empty HashObject and expects an int period number.
			this.Invoke<int>("GetCurrentPeriod", new HashObject(), onSuccess, null);
		}

		/// <summary>
		/// Synchronously
		/// </summary>
		public int GetCurrentPeriod() 
		{
			return this.Invoke<int>("GetCurrentPeriod", new HashObject());
		}

		#endregion

		#region DateToPeriod
		
		/// <summary>
		/// Commonly
		/// </summary>
		public void DateToPeriod( string date, WebServiceSucceedEventHandler<int> onSuccess ) 
		{
			// The date goes out as a string rather than a DateTime, in whatever format the caller
			// passes; this method does not change it.
			string service = "DateToPeriod";
			string[] paramNames = new string[] { "date" };
			object[] paramValues = new object[] { date };
			this.Invoke<int>(service, new HashObject(paramNames, paramValues), onSuccess, null);
		}

		/// <summary>
		/// Synchronously
		/// </summary>
		public int DateToPeriod( string date ) 
		{
			string service = "DateToPeriod";
			string[] paramNames = new string[] { "date" };
			object[] paramValues = new object[] { date };
			return this.Invoke<int>(service, new HashObject(paramNames, paramValues));
		}

		#endregion

		#region CheckZJFSExists
		
		/// <summary>
		/// Commonly
		/// </summary>
		public void CheckZJFSExists( int i, WebServiceSucceedEventHandler<bool> onSuccess ) 
		{
			// Sends the int i under the key "i" and expects a bool; CheckZJFSModify below sends
			// the same payload under a different service name.
			string service = "CheckZJFSExists";
			string[] paramNames = new string[] { "i" };
			object[] paramValues = new object[] { i };
			this.Invoke<bool>(service, new HashObject(paramNames, paramValues), onSuccess, null);
		}

		/// <summary>
		/// Synchronously
		/// </summary>
		public bool CheckZJFSExists( int i ) 
		{
			string service = "CheckZJFSExists";
			string[] paramNames = new string[] { "i" };
			object[] paramValues = new object[] { i };
			return this.Invoke<bool>(service, new HashObject(paramNames, paramValues));
		}

		#endregion

		#region CheckZJFSModify
		
		/// <summary>
		/// Commonly
		/// </summary>
		public void CheckZJFSModify( int i, WebServiceSucceedEventHandler<bool> onSuccess ) 
		{
			// The payload matches CheckZJFSExists, so only the service string decides which
			// operation Invoke is asked for.
			string service = "CheckZJFSModify";
			string[] paramNames = new string[] { "i" };
			object[] paramValues = new object[] { i };
			this.Invoke<bool>(service, new HashObject(paramNames, paramValues), onSuccess, null);
		}

		/// <summary>
		/// Synchronously
		/// </summary>
		public bool CheckZJFSModify( int i ) 
		{
			string service = "CheckZJFSModify";
			string[] paramNames = new string[] { "i" };
			object[] paramValues = new object[] { i };
			return this.Invoke<bool>(service, new HashObject(paramNames, paramValues));
		}

		#endregion

		#region PeriodToBeginAndEndDate
		
		/// <summary>
		/// Commonly
		/// </summary>
		public void PeriodToBeginAndEndDate( int period, string cMode, WebServiceSucceedEventHandler<DateTime> onSuccess ) 
		{
			// period is boxed as an int and cMode is passed as a string; despite the plural name,
			// the typed result is a single DateTime.
			string service = "PeriodToBeginAndEndDate";
			string[] paramNames = new string[] { "period", "cMode" };
			object[] paramValues = new object[] { period, cMode };
			this.Invoke<DateTime>(service, new HashObject(paramNames, paramValues), onSuccess, null);
		}

		/// <summary>
		/// Synchronously
		/// </summary>
		public DateTime PeriodToBeginAndEndDate( int period, string cMode ) 
		{
			string service = "PeriodToBeginAndEndDate";
			string[] paramNames = new string[] { "period", "cMode" };
			object[] paramValues = new object[] { period, cMode };
			return this.Invoke<DateTime>(service, new HashObject(paramNames, paramValues));
		}

		#endregion

		#region GetOpenPeriodStartDate
		
		/// <summary>
		/// Commonly
		/// </summary>
		public void GetOpenPeriodStartDate( WebServiceSucceedEventHandler<DateTime> onSuccess ) 
		{
			// No input is sent; the DateTime arrives through onSuccess in this overload and as the
			// return value in the next.
			this.Invoke<DateTime>("GetOpenPeriodStartDate", new HashObject(), onSuccess, null);
		}

		/// <summary>
		/// Synchronously
		/// </summary>
		public DateTime GetOpenPeriodStartDate() 
		{
			return this.Invoke<DateTime>("GetOpenPeriodStartDate", new HashObject());
		}

		#endregion

		#region CheckChange
		
		/// <summary>
		/// Commonly
		/// </summary>
		public void CheckChange( int code, WebServiceSucceedEventHandler<bool> onSuccess ) 
		{
			// The int code is keyed "code", and the bool result is not interpreted here.
			string service = "CheckChange";
			string[] paramNames = new string[] { "code" };
			object[] paramValues = new object[] { code };
			this.Invoke<bool>(service, new HashObject(paramNames, paramValues), onSuccess, null);
		}

		/// <summary>
		/// Synchronously
		/// </summary>
		public bool CheckChange( int code ) 
		{
			string service = "CheckChange";
			string[] paramNames = new string[] { "code" };
			object[] paramValues = new object[] { code };
			return this.Invoke<bool>(service, new HashObject(paramNames, paramValues));
		}

		#endregion

		#region GetSubjectA
		
		/// <summary>
		/// Commonly
		/// </summary>
		public void GetSubjectA( WebServiceSucceedEventHandler<string> onSuccess ) 
		{
			// The request is empty, and the answer is typed string.
			this.Invoke<string>("GetSubjectA", new HashObject(), onSuccess, null);
		}

		/// <summary>
		/// Synchronously
		/// </summary>
		public string GetSubjectA() 
		{
			// Returns the string as Invoke gives it, with no trimming or checks.
			return this.Invoke<string>("GetSubjectA", new HashObject());
		}

		#endregion

		#region CheckPZ
		
		/// <summary>
		/// Commonly
		/// </summary>
		public void CheckPZ( int id, WebServiceSucceedEventHandler<bool> onSuccess ) 
		{
			// id is boxed into the value array under "id". The same key recurs in ChecklvoucherID
			// and GetVoucherId, each with its own service string.
			string service = "CheckPZ";
			string[] paramNames = new string[] { "id" };
			object[] paramValues = new object[] { id };
			this.Invoke<bool>(service, new HashObject(paramNames, paramValues), onSuccess, null);
		}

		/// <summary>
		/// Synchronously
		/// </summary>
		public bool CheckPZ( int id ) 
		{
			string service = "CheckPZ";
			string[] paramNames = new string[] { "id" };
			object[] paramValues = new object[] { id };
			return this.Invoke<bool>(service, new HashObject(paramNames, paramValues));
		}

		#endregion

		#region CheckVouLimit
		
		/// <summary>
		/// Commonly
		/// </summary>
		public void CheckVouLimit( WebServiceSucceedEventHandler<bool> onSuccess ) 
		{
			// No arguments; the bool result goes to onSuccess.
			this.Invoke<bool>("CheckVouLimit", new HashObject(), onSuccess, null);
		}

		/// <summary>
		/// Synchronously
		/// </summary>
		public bool CheckVouLimit() 
		{
			return this.Invoke<bool>("CheckVouLimit", new HashObject());
		}

		#endregion

		#region ChecklvoucherID
		
		/// <summary>
		/// Commonly
		/// </summary>
		public void ChecklvoucherID( int id, WebServiceSucceedEventHandler<int> onSuccess ) 
		{
			// Despite the Check prefix, this call is typed int, not bool, so the caller must
			// handle a number rather than a flag.
			string service = "ChecklvoucherID";
			string[] paramNames = new string[] { "id" };
			object[] paramValues = new object[] { id };
			this.Invoke<int>(service, new HashObject(paramNames, paramValues), onSuccess, null);
		}

		/// <summary>
		/// Synchronously
		/// </summary>
		public int ChecklvoucherID( int id ) 
		{
			string service = "ChecklvoucherID";
			string[] paramNames = new string[] { "id" };
			object[] paramValues = new object[] { id };
			return this.Invoke<int>(service, new HashObject(paramNames, paramValues));
		}

		#endregion

		#region GetVoucherId
		
		/// <summary>
		/// Commonly
		/// </summary>
		public void GetVoucherId( int id, WebServiceSucceedEventHandler<int> onSuccess ) 
		{
			// Sends one int id and receives an int; the proxy does no mapping between the two.
			string service = "GetVoucherId";
			string[] paramNames = new string[] { "id" };
			object[] paramValues = new object[] { id };
			this.Invoke<int>(service, new HashObject(paramNames, paramValues), onSuccess, null);
		}

		/// <summary>
		/// Synchronously
		/// </summary>
		public int GetVoucherId( int id ) 
		{
			string service = "GetVoucherId";
			string[] paramNames = new string[] { "id" };
			object[] paramValues = new object[] { id };
			return this.Invoke<int>(service, new HashObject(paramNames, paramValues));
		}

		#endregion

		#region CheckSubject
		
		/// <summary>
		/// Commonly
		/// </summary>
		public void CheckSubject( string atypeId, WebServiceSucceedEventHandler<bool> onSuccess ) 
		{
			// atypeId is a string under the key "atypeId", the same key spelling
			// YearFeeServiceProxy uses in GetGridData.
			string service = "CheckSubject";
			string[] paramNames = new string[] { "atypeId" };
			object[] paramValues = new object[] { atypeId };
			this.Invoke<bool>(service, new HashObject(paramNames, paramValues), onSuccess, null);
		}

		/// <summary>
		/// Synchronously
		/// </summary>
		public bool CheckSubject( string atypeId ) 
		{
			string service = "CheckSubject";
			string[] paramNames = new string[] { "atypeId" };
			object[] paramValues = new object[] { atypeId };
			return this.Invoke<bool>(service, new HashObject(paramNames, paramValues));
		}

		#endregion

		#region AddFixOrUpdate
		
		/// <summary>
		/// Commonly
		/// </summary>
		public void AddFixOrUpdate( IList griddata, IHashObject Fix, WebServiceSucceedEventHandler<int> onSuccess ) 
		{
			// Sends two values at once: griddata as a non-generic IList and Fix as an IHashObject.
			// Each is stored as one entry, so the list is not flattened into separate keys.
			string service = "AddFixOrUpdate";
			string[] paramNames = new string[] { "griddata", "Fix" };
			object[] paramValues = new object[] { griddata, Fix };
			this.Invoke<int>(service, new HashObject(paramNames, paramValues), onSuccess, null);
		}

		/// <summary>
		/// Synchronously
		/// </summary>
		public int AddFixOrUpdate( IList griddata, IHashObject Fix ) 
		{
			// This overload returns the int result directly; keep its name and value arrays
			// identical to the callback form above.
			string service = "AddFixOrUpdate";
			string[] paramNames = new string[] { "griddata", "Fix" };
			object[] paramValues = new object[] { griddata, Fix };
			return this.Invoke<int>(service, new HashObject(paramNames, paramValues));
		}

		#endregion

		#region FixedAssetChangeAddDevalue
		
		/// <summary>
		/// Commonly
		/// </summary>
		public void FixedAssetChangeAddDevalue( bool SaveVou, IHashObject Fix, WebServiceSucceedEventHandler onSuccess ) 
		{
			// SaveVou is a bool, boxed alongside Fix, and this call has no blocking overload.
			string service = "FixedAssetChangeAddDevalue";
			string[] paramNames = new string[] { "SaveVou", "Fix" };
			object[] paramValues = new object[] { SaveVou, Fix };
			// The non-generic Invoke is used with a non-generic handler, so no result type is
			// named here, unlike the Invoke<T> calls elsewhere in this class.
			this.Invoke(service, new HashObject(paramNames, paramValues), onSuccess, null);
		}

		#endregion

		#region GetServerUniqueCode
		
		/// <summary>
		/// Commonly
		/// </summary>
		public void GetServerUniqueCode( WebServiceSucceedEventHandler<string> onSuccess ) 
		{
			// Requests a string with an empty parameter set. This proxy neither caches nor checks
			// the value, so each call goes through Invoke again.
			this.Invoke<string>("GetServerUniqueCode", new HashObject(), onSuccess, null);
		}

		/// <summary>
		/// Synchronously
		/// </summary>
		public string GetServerUniqueCode() 
		{
			return this.Invoke<string>("GetServerUniqueCode", new HashObject());
		}

		#endregion

		#region SaveSide
		
		/// <summary>
		/// Commonly
		/// </summary>
		public void SaveSide( int lPubCode, int id, IList data, WebServiceSucceedEventHandler onSuccess ) 
		{
			// Three values are sent, under "lPubCode", "id" and "data"; data is a whole IList held
			// as one entry.
			string service = "SaveSide";
			string[] paramNames = new string[] { "lPubCode", "id", "data" };
			object[] paramValues = new object[] { lPubCode, id, data };
			// Like FixedAssetChangeAddDevalue, this call has only a callback form, and it uses the
			// untyped Invoke.
			this.Invoke(service, new HashObject(paramNames, paramValues), onSuccess, null);
		}

		#endregion

		#region GetDefaultDepartMent
		
		/// <summary>
		/// Commonly
		/// </summary>
		public void GetDefaultDepartMent( string etypeId, WebServiceSucceedEventHandler<IHashObject> onSuccess ) 
		{
			// etypeId goes out as a string and an IHashObject comes back, delivered to onSuccess
			// here and returned by the blocking overload below.
			string service = "GetDefaultDepartMent";
			string[] paramNames = new string[] { "etypeId" };
			object[] paramValues = new object[] { etypeId };
			this.Invoke<IHashObject>(service, new HashObject(paramNames, paramValues), onSuccess, null);
		}

		/// <summary>
		/// Synchronously
		/// </summary>
		public IHashObject GetDefaultDepartMent( string etypeId ) 
		{
			string service = "GetDefaultDepartMent";
			string[] paramNames = new string[] { "etypeId" };
			object[] paramValues = new object[] { etypeId };
			return this.Invoke<IHashObject>(service, new HashObject(paramNames, paramValues));
		}

		#endregion
	}
}
