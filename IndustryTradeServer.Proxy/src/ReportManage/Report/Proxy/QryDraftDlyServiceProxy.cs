namespace IndustryTradeServer.ReportManage.Report.Proxy
{
	using System;
	using System.Windows;
	using System.Windows.Controls;
	using System.Collections;
	using Carpa;
	using Carpa.Net;
	using Carpa.Collections;
	using CommonServer.Report.Proxy;

	/// <summary>
	/// Proxy for the draft voucher query service. Each server method is exposed twice: one overload
	/// passes a success callback and returns nothing, the other returns the result directly. Both
	/// overloads of a pair send the same method name and the same argument keys. Editing one
	/// without the other makes them call the service differently.
	/// </summary>
	public class QryDraftDlyServiceProxy : DetailReportParentServiceProxy
	{
		/// <summary>
		/// The path passed to the base class selects the server service for every call made through
		/// this proxy. Changing it moves every method below to a different endpoint.
		/// </summary>
		public QryDraftDlyServiceProxy()
			: base("IndustryTradeServer/IndustryTradeServer.ReportManage.Report.QryDraftDlyService.ajax") {
		}

		/// <summary>
		/// Invoke method GetCanBatchPrintPlugsVchType
		/// </summary>
		/// <returns>GetCanBatchPrintPlugsVchType</returns>
		public void GetCanBatchPrintPlugsVchType(WebServiceSucceedEventHandler<System.Collections.IList> onSuccess) {
			// No arguments are sent, so an empty HashObject is passed rather than a keyed one. The
			// fourth argument is null in every callback overload in this file, so only the success
			// callback is supplied by this proxy.
			Invoke<System.Collections.IList>("GetCanBatchPrintPlugsVchType", new HashObject(), onSuccess, null);
		}
		
		/// <summary>
		/// Invoke method GetCanBatchPrintPlugsVchType
		/// </summary>
		/// <returns>GetCanBatchPrintPlugsVchType</returns>
		public System.Collections.IList GetCanBatchPrintPlugsVchType() {
			// Direct overload of the call above; the result comes back as the return value instead
			// of through a callback.
			return Invoke<System.Collections.IList>("GetCanBatchPrintPlugsVchType", new HashObject());
		}

		/// <summary>
		/// Invoke method CheckVchtypeCanDelete
		/// </summary>
		/// <param name="vchtype">If can't find value,the default is 'null'.</param>
		/// <param name="sNumber">If can't find value,the default is 'null'.</param>
		/// <returns>CheckVchtypeCanDelete</returns>
		public void CheckVchtypeCanDelete(System.Int32 vchtype,System.String sNumber, WebServiceSucceedEventHandler<string> onSuccess) {
			// The key strings in the first array pair up by position with the values in the second
			// array. Here "vchtype" goes with vchtype and "sNumber" goes with sNumber. Reordering
			// one array without the other sends each value under the wrong name.
			Invoke<string>("CheckVchtypeCanDelete", new HashObject(new string[]{"vchtype","sNumber"},new object[]{vchtype,sNumber}), onSuccess, null);
		}
		
		/// <summary>
		/// Invoke method CheckVchtypeCanDelete
		/// </summary>
		/// <param name="vchtype">If can't find value,the default is 'null'.</param>
		/// <param name="sNumber">If can't find value,the default is 'null'.</param>
		/// <returns>CheckVchtypeCanDelete</returns>
		public System.String CheckVchtypeCanDelete(System.Int32 vchtype,System.String sNumber) {
			// The keys must stay identical to those in the callback overload above, so both paths
			// reach the server with the same parameter names.
			return Invoke<string>("CheckVchtypeCanDelete", new HashObject(new string[]{"vchtype","sNumber"},new object[]{vchtype,sNumber}));
		}

		/// <summary>
		/// Invoke method GetVchTypes
		/// </summary>
		/// <returns>GetVchTypes</returns>
		public void GetVchTypes(WebServiceSucceedEventHandler<System.Collections.IList> onSuccess) {
			// Takes no arguments; the list of voucher types comes back through the callback.
			Invoke<System.Collections.IList>("GetVchTypes", new HashObject(), onSuccess, null);
		}
		
		/// <summary>
		/// Invoke method GetVchTypes
		/// </summary>
		/// <returns>GetVchTypes</returns>
		public System.Collections.IList GetVchTypes() {
			return Invoke<System.Collections.IList>("GetVchTypes", new HashObject());
		}

		/// <summary>
		/// Invoke method IsBatchOrder
		/// </summary>
		/// <param name="iVchCode">If can't find value,the default is 'null'.</param>
		/// <param name="nVchtype">If can't find value,the default is 'null'.</param>
		/// <returns>IsBatchOrder</returns>
		public void IsBatchOrder(System.String iVchCode,System.String nVchtype, WebServiceSucceedEventHandler<int> onSuccess) {
			// The voucher code and type are sent as strings here. Other methods in this class send
			// vchtype and vchcode as Int32. Callers must convert to match each method's declared
			// parameter types.
			Invoke<int>("IsBatchOrder", new HashObject(new string[]{"iVchCode","nVchtype"},new object[]{iVchCode,nVchtype}), onSuccess, null);
		}
		
		/// <summary>
		/// Invoke method IsBatchOrder
		/// </summary>
		/// <param name="iVchCode">If can't find value,the default is 'null'.</param>
		/// <param name="nVchtype">If can't find value,the default is 'null'.</param>
		/// <returns>IsBatchOrder</returns>
		public System.Int32 IsBatchOrder(System.String iVchCode,System.String nVchtype) {
			// Returns an int rather than a bool. Callers test the value the server returns and
			// should not assume it is only zero or one.
			return Invoke<int>("IsBatchOrder", new HashObject(new string[]{"iVchCode","nVchtype"},new object[]{iVchCode,nVchtype}));
		}

		/// <summary>
		/// Invoke method IsBuySelectedOrder
		/// </summary>
		/// <param name="iVchCode">If can't find value,the default is 'null'.</param>
		/// <returns>IsBuySelectedOrder</returns>
		public void IsBuySelectedOrder(System.String iVchCode, WebServiceSucceedEventHandler<int> onSuccess) {
			// Sends only the voucher code under the key "iVchCode"; the result arrives as an int
			// through the callback.
			Invoke<int>("IsBuySelectedOrder", new HashObject(new string[]{"iVchCode"},new object[]{iVchCode}), onSuccess, null);
		}
		
		/// <summary>
		/// Invoke method IsBuySelectedOrder
		/// </summary>
		/// <param name="iVchCode">If can't find value,the default is 'null'.</param>
		/// <returns>IsBuySelectedOrder</returns>
		public System.Int32 IsBuySelectedOrder(System.String iVchCode) {
			// Same key and result type as the callback overload above.
			return Invoke<int>("IsBuySelectedOrder", new HashObject(new string[]{"iVchCode"},new object[]{iVchCode}));
		}

		/// <summary>
		/// Invoke method IsSellSelectedOrder
		/// </summary>
		/// <param name="iVchCode">If can't find value,the default is 'null'.</param>
		/// <returns>IsSellSelectedOrder</returns>
		public void IsSellSelectedOrder(System.String iVchCode, WebServiceSucceedEventHandler<int> onSuccess) {
			// Same shape as IsBuySelectedOrder, but it calls a different server method name; the
			// two must not be merged.
			Invoke<int>("IsSellSelectedOrder", new HashObject(new string[]{"iVchCode"},new object[]{iVchCode}), onSuccess, null);
		}
		
		/// <summary>
		/// Invoke method IsSellSelectedOrder
		/// </summary>
		/// <param name="iVchCode">If can't find value,the default is 'null'.</param>
		/// <returns>IsSellSelectedOrder</returns>
		public System.Int32 IsSellSelectedOrder(System.String iVchCode) {
			return Invoke<int>("IsSellSelectedOrder", new HashObject(new string[]{"iVchCode"},new object[]{iVchCode}));
		}

		/// <summary>
		/// Invoke method IsBillUpGridNull
		/// </summary>
		/// <param name="iVchCode">If can't find value,the default is 'null'.</param>
		/// <param name="iVchType">If can't find value,the default is 'null'.</param>
		/// <returns>IsBillUpGridNull</returns>
		public void IsBillUpGridNull(System.String iVchCode,System.String iVchType, WebServiceSucceedEventHandler<bool> onSuccess) {
			// Sends the key "iVchType", while IsBatchOrder uses "nVchtype" for a similar value.
			// Each key is spelled as that server method expects it, so the spellings are not to be
			// unified.
			Invoke<bool>("IsBillUpGridNull", new HashObject(new string[]{"iVchCode","iVchType"},new object[]{iVchCode,iVchType}), onSuccess, null);
		}
		
		/// <summary>
		/// Invoke method IsBillUpGridNull
		/// </summary>
		/// <param name="iVchCode">If can't find value,the default is 'null'.</param>
		/// <param name="iVchType">If can't find value,the default is 'null'.</param>
		/// <returns>IsBillUpGridNull</returns>
		public System.Boolean IsBillUpGridNull(System.String iVchCode,System.String iVchType) {
			// Boolean result, sent with the same two keys as the callback overload.
			return Invoke<bool>("IsBillUpGridNull", new HashObject(new string[]{"iVchCode","iVchType"},new object[]{iVchCode,iVchType}));
		}

		/// <summary>
		/// Invoke method IsBillAllotOutStockRight
		/// </summary>
		/// <param name="iVchCode">If can't find value,the default is 'null'.</param>
		/// <param name="iVchType">If can't find value,the default is 'null'.</param>
		/// <returns>IsBillAllotOutStockRight</returns>
		public void IsBillAllotOutStockRight(System.String iVchCode,System.String iVchType, WebServiceSucceedEventHandler<bool> onSuccess) {
			// Sends the voucher code and type as strings under "iVchCode" and "iVchType"; the
			// answer comes back as a bool.
			Invoke<bool>("IsBillAllotOutStockRight", new HashObject(new string[]{"iVchCode","iVchType"},new object[]{iVchCode,iVchType}), onSuccess, null);
		}
		
		/// <summary>
		/// Invoke method IsBillAllotOutStockRight
		/// </summary>
		/// <param name="iVchCode">If can't find value,the default is 'null'.</param>
		/// <param name="iVchType">If can't find value,the default is 'null'.</param>
		/// <returns>IsBillAllotOutStockRight</returns>
		public System.Boolean IsBillAllotOutStockRight(System.String iVchCode,System.String iVchType) {
			return Invoke<bool>("IsBillAllotOutStockRight", new HashObject(new string[]{"iVchCode","iVchType"},new object[]{iVchCode,iVchType}));
		}

		/// <summary>
		/// Invoke method DeleteOrNot
		/// </summary>
		/// <param name="vchcode">If can't find value,the default is 'null'.</param>
		/// <returns>DeleteOrNot</returns>
		public void DeleteOrNot(System.String vchcode, WebServiceSucceedEventHandler<System.Collections.IList> onSuccess) {
			// The single key is all lowercase, "vchcode", unlike the "iVchCode" keys used by the
			// methods above. The result is a list, not a flag.
			Invoke<System.Collections.IList>("DeleteOrNot", new HashObject(new string[]{"vchcode"},new object[]{vchcode}), onSuccess, null);
		}
		
		/// <summary>
		/// Invoke method DeleteOrNot
		/// </summary>
		/// <param name="vchcode">If can't find value,the default is 'null'.</param>
		/// <returns>DeleteOrNot</returns>
		public System.Collections.IList DeleteOrNot(System.String vchcode) {
			// Same lowercase key as the callback overload above; keep both in step.
			return Invoke<System.Collections.IList>("DeleteOrNot", new HashObject(new string[]{"vchcode"},new object[]{vchcode}));
		}

		/// <summary>
		/// Invoke method CheckVchtypeCanRed
		/// </summary>
		/// <param name="vchtype">If can't find value,the default is 'null'.</param>
		/// <param name="vchcode">If can't find value,the default is 'null'.</param>
		/// <param name="cdjtype">If can't find value,the default is 'null'.</param>
		/// <returns>CheckVchtypeCanRed</returns>
		public void CheckVchtypeCanRed(System.Int32 vchtype,System.Int32 vchcode,System.String cdjtype, WebServiceSucceedEventHandler<bool> onSuccess) {
			// Three values go out in this order: vchtype and vchcode as Int32, then cdjtype as a
			// string. Keys and values are paired by position.
			Invoke<bool>("CheckVchtypeCanRed", new HashObject(new string[]{"vchtype","vchcode","cdjtype"},new object[]{vchtype,vchcode,cdjtype}), onSuccess, null);
		}
		
		/// <summary>
		/// Invoke method CheckVchtypeCanRed
		/// </summary>
		/// <param name="vchtype">If can't find value,the default is 'null'.</param>
		/// <param name="vchcode">If can't find value,the default is 'null'.</param>
		/// <param name="cdjtype">If can't find value,the default is 'null'.</param>
		/// <returns>CheckVchtypeCanRed</returns>
		public System.Boolean CheckVchtypeCanRed(System.Int32 vchtype,System.Int32 vchcode,System.String cdjtype) {
			// Must send the same three keys in the same order as the callback version.
			return Invoke<bool>("CheckVchtypeCanRed", new HashObject(new string[]{"vchtype","vchcode","cdjtype"},new object[]{vchtype,vchcode,cdjtype}));
		}

		/// <summary>
		/// Invoke method Copytodraft
		/// </summary>
		/// <param name="vchcode">If can't find value,the default is 'null'.</param>
		/// <param name="vchtype">If can't find value,the default is 'null'.</param>
		/// <param name="szNumber">If can't find value,the default is 'null'.</param>
		/// <param name="procName">If can't find value,the default is 'null'.</param>
		/// <returns>Copytodraft</returns>
		public void Copytodraft(System.String vchcode,System.String vchtype,System.String szNumber,System.String procName, WebServiceSucceedEventHandler<Carpa.Collections.IHashObject> onSuccess) {
			// Four string arguments are sent. The whole result comes back as an IHashObject, so
			// callers read named fields from it rather than a single value.
			Invoke<Carpa.Collections.IHashObject>("Copytodraft", new HashObject(new string[]{"vchcode","vchtype","szNumber","procName"},new object[]{vchcode,vchtype,szNumber,procName}), onSuccess, null);
		}
		
		/// <summary>
		/// Invoke method Copytodraft
		/// </summary>
		/// <param name="vchcode">If can't find value,the default is 'null'.</param>
		/// <param name="vchtype">If can't find value,the default is 'null'.</param>
		/// <param name="szNumber">If can't find value,the default is 'null'.</param>
		/// <param name="procName">If can't find value,the default is 'null'.</param>
		/// <returns>Copytodraft</returns>
		public Carpa.Collections.IHashObject Copytodraft(System.String vchcode,System.String vchtype,System.String szNumber,System.String procName) {
			// The key order matches the parameter order. A new argument needs its key and value
			// added at the same position in both arrays.
			return Invoke<Carpa.Collections.IHashObject>("Copytodraft", new HashObject(new string[]{"vchcode","vchtype","szNumber","procName"},new object[]{vchcode,vchtype,szNumber,procName}));
		}

		/// <summary>
		/// Invoke method GetLimit
		/// </summary>
		/// <param name="functionNo">If can't find value,the default is 'null'.</param>
		/// <returns>GetLimit</returns>
		public void GetLimit(System.Int32 functionNo, WebServiceSucceedEventHandler<bool> onSuccess) {
			// Sends one Int32 under "functionNo" and returns a bool through the callback.
			Invoke<bool>("GetLimit", new HashObject(new string[]{"functionNo"},new object[]{functionNo}), onSuccess, null);
		}
		
		/// <summary>
		/// Invoke method GetLimit
		/// </summary>
		/// <param name="functionNo">If can't find value,the default is 'null'.</param>
		/// <returns>GetLimit</returns>
		public System.Boolean GetLimit(System.Int32 functionNo) {
			// Direct form of GetLimit, with the same key.
			return Invoke<bool>("GetLimit", new HashObject(new string[]{"functionNo"},new object[]{functionNo}));
		}

		/// <summary>
		/// Invoke method CheckBatchBillDraft
		/// </summary>
		/// <param name="VchType">If can't find value,the default is 'null'.</param>
		/// <param name="VchCodeXML">If can't find value,the default is 'null'.</param>
		/// <returns>CheckBatchBillDraft</returns>
		public void CheckBatchBillDraft(System.Int32 VchType,System.String VchCodeXML, WebServiceSucceedEventHandler<int> onSuccess) {
			// The keys here start with capitals, "VchType" and "VchCodeXML", unlike the lowercase
			// "vchtype" used by CheckVchtypeCanDelete. Keep each key spelled exactly as written
			// for its own method.
			Invoke<int>("CheckBatchBillDraft", new HashObject(new string[]{"VchType","VchCodeXML"},new object[]{VchType,VchCodeXML}), onSuccess, null);
		}
		
		/// <summary>
		/// Invoke method CheckBatchBillDraft
		/// </summary>
		/// <param name="VchType">If can't find value,the default is 'null'.</param>
		/// <param name="VchCodeXML">If can't find value,the default is 'null'.</param>
		/// <returns>CheckBatchBillDraft</returns>
		public System.Int32 CheckBatchBillDraft(System.Int32 VchType,System.String VchCodeXML) {
			// Returns an int, not a bool. Callers compare against the values the server returns.
			return Invoke<int>("CheckBatchBillDraft", new HashObject(new string[]{"VchType","VchCodeXML"},new object[]{VchType,VchCodeXML}));
		}

		/// <summary>
		/// Invoke method CheckBillPrint
		/// </summary>
		/// <param name="VchType">If can't find value,the default is 'null'.</param>
		/// <returns>CheckBillPrint</returns>
		public void CheckBillPrint(System.Int32 VchType, WebServiceSucceedEventHandler<bool> onSuccess) {
			// Sends only "VchType"; the result is a bool.
			Invoke<bool>("CheckBillPrint", new HashObject(new string[]{"VchType"},new object[]{VchType}), onSuccess, null);
		}
		
		/// <summary>
		/// Invoke method CheckBillPrint
		/// </summary>
		/// <param name="VchType">If can't find value,the default is 'null'.</param>
		/// <returns>CheckBillPrint</returns>
		public System.Boolean CheckBillPrint(System.Int32 VchType) {
			return Invoke<bool>("CheckBillPrint", new HashObject(new string[]{"VchType"},new object[]{VchType}));
		}

		/// <summary>
		/// Invoke method CheckBillViewCost
		/// </summary>
		/// <param name="VchType">If can't find value,the default is 'null'.</param>
		/// <returns>CheckBillViewCost</returns>
		public void CheckBillViewCost(System.Int32 VchType, WebServiceSucceedEventHandler<bool> onSuccess) {
			// Same argument and result shape as CheckBillPrint, but it calls a different server
			// method.
			Invoke<bool>("CheckBillViewCost", new HashObject(new string[]{"VchType"},new object[]{VchType}), onSuccess, null);
		}
		
		/// <summary>
		/// Invoke method CheckBillViewCost
		/// </summary>
		/// <param name="VchType">If can't find value,the default is 'null'.</param>
		/// <returns>CheckBillViewCost</returns>
		public System.Boolean CheckBillViewCost(System.Int32 VchType) {
			return Invoke<bool>("CheckBillViewCost", new HashObject(new string[]{"VchType"},new object[]{VchType}));
		}

		/// <summary>
		/// Invoke method P_JXC_LoadAllndx
		/// </summary>
		/// <param name="VchType">If can't find value,the default is 'null'.</param>
		/// <param name="VchCodeXML">If can't find value,the default is 'null'.</param>
		/// <returns>P_JXC_LoadAllndx</returns>
		public void P_JXC_LoadAllndx(System.Int32 VchType,System.String VchCodeXML, WebServiceSucceedEventHandler<System.Collections.IList> onSuccess) {
			// The voucher codes travel as one string under "VchCodeXML". The result is a list.
			Invoke<System.Collections.IList>("P_JXC_LoadAllndx", new HashObject(new string[]{"VchType","VchCodeXML"},new object[]{VchType,VchCodeXML}), onSuccess, null);
		}
		
		/// <summary>
		/// Invoke method P_JXC_LoadAllndx
		/// </summary>
		/// <param name="VchType">If can't find value,the default is 'null'.</param>
		/// <param name="VchCodeXML">If can't find value,the default is 'null'.</param>
		/// <returns>P_JXC_LoadAllndx</returns>
		public System.Collections.IList P_JXC_LoadAllndx(System.Int32 VchType,System.String VchCodeXML) {
			return Invoke<System.Collections.IList>("P_JXC_LoadAllndx", new HashObject(new string[]{"VchType","VchCodeXML"},new object[]{VchType,VchCodeXML}));
		}

		/// <summary>
		/// Invoke method P_JXC_LoadAllDly
		/// </summary>
		/// <param name="VchType">If can't find value,the default is 'null'.</param>
		/// <param name="VchCodeXML">If can't find value,the default is 'null'.</param>
		/// <returns>P_JXC_LoadAllDly</returns>
		public void P_JXC_LoadAllDly(System.Int32 VchType,System.String VchCodeXML, WebServiceSucceedEventHandler<System.Collections.IList> onSuccess) {
			// Same keys as P_JXC_LoadAllndx, but a different server method name; a typo in the
			// name string would only show up when the call is made.
			Invoke<System.Collections.IList>("P_JXC_LoadAllDly", new HashObject(new string[]{"VchType","VchCodeXML"},new object[]{VchType,VchCodeXML}), onSuccess, null);
		}
		
		/// <summary>
		/// Invoke method P_JXC_LoadAllDly
		/// </summary>
		/// <param name="VchType">If can't find value,the default is 'null'.</param>
		/// <param name="VchCodeXML">If can't find value,the default is 'null'.</param>
		/// <returns>P_JXC_LoadAllDly</returns>
		public System.Collections.IList P_JXC_LoadAllDly(System.Int32 VchType,System.String VchCodeXML) {
			return Invoke<System.Collections.IList>("P_JXC_LoadAllDly", new HashObject(new string[]{"VchType","VchCodeXML"},new object[]{VchType,VchCodeXML}));
		}

		/// <summary>
		/// Invoke method CheckBillPrintPass
		/// </summary>
		/// <param name="vchtype">If can't find value,the default is 'null'.</param>
		/// <param name="VchCodeXML">If can't find value,the default is 'null'.</param>
		/// <returns>CheckBillPrintPass</returns>
		public void CheckBillPrintPass(System.Int32 vchtype,System.String VchCodeXML, WebServiceSucceedEventHandler<bool> onSuccess) {
			// This pair uses lowercase "vchtype" but capitalised "VchCodeXML". The mixed casing is
			// what this method sends and should stay as written.
			Invoke<bool>("CheckBillPrintPass", new HashObject(new string[]{"vchtype","VchCodeXML"},new object[]{vchtype,VchCodeXML}), onSuccess, null);
		}
		
		/// <summary>
		/// Invoke method CheckBillPrintPass
		/// </summary>
		/// <param name="vchtype">If can't find value,the default is 'null'.</param>
		/// <param name="VchCodeXML">If can't find value,the default is 'null'.</param>
		/// <returns>CheckBillPrintPass</returns>
		public System.Boolean CheckBillPrintPass(System.Int32 vchtype,System.String VchCodeXML) {
			return Invoke<bool>("CheckBillPrintPass", new HashObject(new string[]{"vchtype","VchCodeXML"},new object[]{vchtype,VchCodeXML}));
		}

		/// <summary>
		/// Invoke method P_JXC_LoadAllTitle
		/// </summary>
		/// <param name="VchType">If can't find value,the default is 'null'.</param>
		/// <returns>P_JXC_LoadAllTitle</returns>
		public void P_JXC_LoadAllTitle(System.Int32 VchType, WebServiceSucceedEventHandler<System.Collections.IList> onSuccess) {
			// Sends only "VchType"; unlike the neighbouring load methods, no voucher code string
			// goes with it.
			Invoke<System.Collections.IList>("P_JXC_LoadAllTitle", new HashObject(new string[]{"VchType"},new object[]{VchType}), onSuccess, null);
		}
		
		/// <summary>
		/// Invoke method P_JXC_LoadAllTitle
		/// </summary>
		/// <param name="VchType">If can't find value,the default is 'null'.</param>
		/// <returns>P_JXC_LoadAllTitle</returns>
		public System.Collections.IList P_JXC_LoadAllTitle(System.Int32 VchType) {
			return Invoke<System.Collections.IList>("P_JXC_LoadAllTitle", new HashObject(new string[]{"VchType"},new object[]{VchType}));
		}

		/// <summary>
		/// Invoke method UpdatePrintCount
		/// </summary>
		/// <param name="VchType">If can't find value,the default is 'null'.</param>
		/// <param name="VchCodeXML">If can't find value,the default is 'null'.</param>
		/// <returns>UpdatePrintCount</returns>
		public void UpdatePrintCount(System.Int32 VchType,System.String VchCodeXML, WebServiceSucceedEventHandler onSuccess) {
			// Uses the non-generic Invoke, so the callback receives no typed result value.
			Invoke("UpdatePrintCount", new HashObject(new string[]{"VchType","VchCodeXML"},new object[]{VchType,VchCodeXML}), onSuccess, null);
		}
		
		/// <summary>
		/// Invoke method UpdatePrintCount
		/// </summary>
		/// <param name="VchType">If can't find value,the default is 'null'.</param>
		/// <param name="VchCodeXML">If can't find value,the default is 'null'.</param>
		/// <returns>UpdatePrintCount</returns>
		public void UpdatePrintCount(System.Int32 VchType,System.String VchCodeXML) {
			// The direct form also returns nothing; callers get no count back from this call.
			Invoke("UpdatePrintCount", new HashObject(new string[]{"VchType","VchCodeXML"},new object[]{VchType,VchCodeXML}));
		}

		/// <summary>
		/// Invoke method GetOTypeName
		/// </summary>
		/// <param name="rec">If can't find value,the default is 'null'.</param>
		/// <returns>GetOTypeName</returns>
		public void GetOTypeName(System.String rec, WebServiceSucceedEventHandler<string> onSuccess) {
			// Sends one string under the key "rec" and returns a string.
			Invoke<string>("GetOTypeName", new HashObject(new string[]{"rec"},new object[]{rec}), onSuccess, null);
		}
		
		/// <summary>
		/// Invoke method GetOTypeName
		/// </summary>
		/// <param name="rec">If can't find value,the default is 'null'.</param>
		/// <returns>GetOTypeName</returns>
		public System.String GetOTypeName(System.String rec) {
			return Invoke<string>("GetOTypeName", new HashObject(new string[]{"rec"},new object[]{rec}));
		}

		/// <summary>
		/// Invoke method GetVchTypeName
		/// </summary>
		/// <param name="vchtype">If can't find value,the default is 'null'.</param>
		/// <returns>GetVchTypeName</returns>
		public void GetVchTypeName(System.String vchtype, WebServiceSucceedEventHandler<string> onSuccess) {
			// Here vchtype is a string, while GetVchTypeLimitString takes it as Int32. The type
			// each method declares is the type that gets sent.
			Invoke<string>("GetVchTypeName", new HashObject(new string[]{"vchtype"},new object[]{vchtype}), onSuccess, null);
		}
		
		/// <summary>
		/// Invoke method GetVchTypeName
		/// </summary>
		/// <param name="vchtype">If can't find value,the default is 'null'.</param>
		/// <returns>GetVchTypeName</returns>
		public System.String GetVchTypeName(System.String vchtype) {
			return Invoke<string>("GetVchTypeName", new HashObject(new string[]{"vchtype"},new object[]{vchtype}));
		}

		/// <summary>
		/// Invoke method GetBtypeData
		/// </summary>
		/// <param name="BTypeId">If can't find value,the default is 'null'.</param>
		/// <returns>GetBtypeData</returns>
		public void GetBtypeData(System.String BTypeId, WebServiceSucceedEventHandler<Carpa.Collections.IHashObject> onSuccess) {
			// Sends "BTypeId" and returns an IHashObject of named fields.
			Invoke<Carpa.Collections.IHashObject>("GetBtypeData", new HashObject(new string[]{"BTypeId"},new object[]{BTypeId}), onSuccess, null);
		}
		
		/// <summary>
		/// Invoke method GetBtypeData
		/// </summary>
		/// <param name="BTypeId">If can't find value,the default is 'null'.</param>
		/// <returns>GetBtypeData</returns>
		public Carpa.Collections.IHashObject GetBtypeData(System.String BTypeId) {
			return Invoke<Carpa.Collections.IHashObject>("GetBtypeData", new HashObject(new string[]{"BTypeId"},new object[]{BTypeId}));
		}

		/// <summary>
		/// Invoke method GetBillDlySN
		/// </summary>
		/// <param name="VchType">If can't find value,the default is 'null'.</param>
		/// <returns>GetBillDlySN</returns>
		public void GetBillDlySN(System.Int32 VchType, WebServiceSucceedEventHandler<Carpa.Collections.IHashObject> onSuccess) {
			// Sends VchType as Int32; the result is an IHashObject, so callers read named fields
			// from it.
			Invoke<Carpa.Collections.IHashObject>("GetBillDlySN", new HashObject(new string[]{"VchType"},new object[]{VchType}), onSuccess, null);
		}
		
		/// <summary>
		/// Invoke method GetBillDlySN
		/// </summary>
		/// <param name="VchType">If can't find value,the default is 'null'.</param>
		/// <returns>GetBillDlySN</returns>
		public Carpa.Collections.IHashObject GetBillDlySN(System.Int32 VchType) {
			return Invoke<Carpa.Collections.IHashObject>("GetBillDlySN", new HashObject(new string[]{"VchType"},new object[]{VchType}));
		}

		/// <summary>
		/// Invoke method GetVchTypeLimitString
		/// </summary>
		/// <param name="VchType">If can't find value,the default is 'null'.</param>
		/// <returns>GetVchTypeLimitString</returns>
		public void GetVchTypeLimitString(System.Int32 VchType, WebServiceSucceedEventHandler<string> onSuccess) {
			// Sends "VchType" and returns a string through the callback.
			Invoke<string>("GetVchTypeLimitString", new HashObject(new string[]{"VchType"},new object[]{VchType}), onSuccess, null);
		}
		
		/// <summary>
		/// Invoke method GetVchTypeLimitString
		/// </summary>
		/// <param name="VchType">If can't find value,the default is 'null'.</param>
		/// <returns>GetVchTypeLimitString</returns>
		public System.String GetVchTypeLimitString(System.Int32 VchType) {
			return Invoke<string>("GetVchTypeLimitString", new HashObject(new string[]{"VchType"},new object[]{VchType}));
		}

		/// <summary>
		/// Invoke method GetAuditor
		/// </summary>
		/// <param name="vchtype">If can't find value,the default is 'null'.</param>
		/// <param name="vchcode">If can't find value,the default is 'null'.</param>
		/// <returns>GetAuditor</returns>
		public void GetAuditor(System.Int32 vchtype,System.Int32 vchcode, WebServiceSucceedEventHandler<string> onSuccess) {
			// Both vchtype and vchcode are Int32 here, although other methods in this class take
			// the voucher code as a string.
			Invoke<string>("GetAuditor", new HashObject(new string[]{"vchtype","vchcode"},new object[]{vchtype,vchcode}), onSuccess, null);
		}
		
		/// <summary>
		/// Invoke method GetAuditor
		/// </summary>
		/// <param name="vchtype">If can't find value,the default is 'null'.</param>
		/// <param name="vchcode">If can't find value,the default is 'null'.</param>
		/// <returns>GetAuditor</returns>
		public System.String GetAuditor(System.Int32 vchtype,System.Int32 vchcode) {
			return Invoke<string>("GetAuditor", new HashObject(new string[]{"vchtype","vchcode"},new object[]{vchtype,vchcode}));
		}
	}
}
