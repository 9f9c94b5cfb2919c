/*
 * Client-side stub for a bill service: it extends BillParentServiceProxy, so it inherits that
 * class's members and adds the calls below. Each method builds a HashObject from parallel names
 * and values arrays and calls the base Invoke with the remote method name. Callback forms pass the
 * result to onSuccess, while the overloads without one return Invoke's result directly. The class
 * holds no fields, and the endpoint path passed to the base constructor fixes where every call
 * goes.
 */
using Carpa.Net;
using CommonServer.Bills.Proxy;


namespace IndustryTradeServer.BuyManage.Bills.Proxy {
	public class BillInstockServiceProxy : BillParentServiceProxy {

		public BillInstockServiceProxy() : base("IndustryTradeServer/IndustryTradeServer.BuyManage.Bills.BillInstockService.ajax") {
		}


		/// <summary>
		/// Both values go as plain strings, and the proxy does no splitting or checking, so their
		/// format is left to the caller and the service.
		/// </summary>
		public void LoadOtherBillData(string vchcodes, string dlyorders, WebServiceSucceedEventHandler<Carpa.Collections.IHashObject> onSuccess) {
			object[] _arguments = {vchcodes, dlyorders};
			string[] _names = {"vchcodes", "dlyorders"};
			base.Invoke<Carpa.Collections.IHashObject>("LoadOtherBillData", new Carpa.Collections.HashObject(_names, _arguments), onSuccess, null);
		}


		public void GetTurnBillData(string date, WebServiceSucceedEventHandler<Carpa.Collections.IHashObject> onSuccess) {
			object[] _arguments = {date};
			string[] _names = {"date"};
			base.Invoke<Carpa.Collections.IHashObject>("GetTurnBillData", new Carpa.Collections.HashObject(_names, _arguments), onSuccess, null);
		}


		public Carpa.Collections.IHashObject GetTurnBillData(string date) {
			object[] _arguments = {date};
			string[] _names = {"date"};
			return base.Invoke<Carpa.Collections.IHashObject>("GetTurnBillData", new Carpa.Collections.HashObject(_names, _arguments));
		}


		/// <summary>
		/// The whole ABillParams object travels as one value under a single key, nested inside the
		/// outer HashObject rather than merged into it.
		/// </summary>
		public void InStockTurnJH(Carpa.Collections.IHashObject ABillParams, WebServiceSucceedEventHandler<Carpa.Collections.IHashObject> onSuccess) {
			object[] _arguments = {ABillParams};
			string[] _names = {"ABillParams"};
			base.Invoke<Carpa.Collections.IHashObject>("InStockTurnJH", new Carpa.Collections.HashObject(_names, _arguments), onSuccess, null);
		}


		public void CheckTurnBill(Carpa.Collections.IHashObject ABillParams, WebServiceSucceedEventHandler<Carpa.Collections.IHashObject> onSuccess) {
			object[] _arguments = {ABillParams};
			string[] _names = {"ABillParams"};
			base.Invoke<Carpa.Collections.IHashObject>("CheckTurnBill", new Carpa.Collections.HashObject(_names, _arguments), onSuccess, null);
		}


		/// <summary>
		/// Returns the same IHashObject as the callback form above, taken from Invoke directly.
		/// </summary>
		public Carpa.Collections.IHashObject CheckTurnBill(Carpa.Collections.IHashObject ABillParams) {
			object[] _arguments = {ABillParams};
			string[] _names = {"ABillParams"};
			return base.Invoke<Carpa.Collections.IHashObject>("CheckTurnBill", new Carpa.Collections.HashObject(_names, _arguments));
		}


		/// <summary>
		/// Here vchcode is an int, unlike the string vchcodes elsewhere in this class, and the
		/// result arrives as a string.
		/// </summary>
		public void InStockTurnBack(int vchcode, WebServiceSucceedEventHandler<string> onSuccess) {
			object[] _arguments = {vchcode};
			string[] _names = {"vchcode"};
			base.Invoke<string>("InStockTurnBack", new Carpa.Collections.HashObject(_names, _arguments), onSuccess, null);
		}


		public void InStockTurnBackCheck(int vchcode, WebServiceSucceedEventHandler<Carpa.Collections.IHashObject> onSuccess) {
			object[] _arguments = {vchcode};
			string[] _names = {"vchcode"};
			base.Invoke<Carpa.Collections.IHashObject>("InStockTurnBackCheck", new Carpa.Collections.HashObject(_names, _arguments), onSuccess, null);
		}


		/// <summary>
		/// The key strings, including "sourcevchvode", are what the service receives; renaming the
		/// C# parameter leaves them unchanged, but editing a string changes the key that is sent.
		/// </summary>
		public void LoadBuildData(int sourcevchvode, int sourcevchtype, WebServiceSucceedEventHandler<Carpa.Collections.IHashObject> onSuccess) {
			object[] _arguments = {sourcevchvode, sourcevchtype};
			string[] _names = {"sourcevchvode", "sourcevchtype"};
			base.Invoke<Carpa.Collections.IHashObject>("LoadBuildData", new Carpa.Collections.HashObject(_names, _arguments), onSuccess, null);
		}


		/// <summary>
		/// The three keys are in a fixed order: billDate, vchcodes, dlyorders. The values array
		/// must follow the same order, or each value lands under the wrong key.
		/// </summary>
		public void LoadBillQMCheckData(string billDate, string vchcodes, string dlyorders, WebServiceSucceedEventHandler<Carpa.Collections.IHashObject> onSuccess) {
			object[] _arguments = {billDate, vchcodes, dlyorders};
			string[] _names = {"billDate", "vchcodes", "dlyorders"};
			base.Invoke<Carpa.Collections.IHashObject>("LoadBillQMCheckData", new Carpa.Collections.HashObject(_names, _arguments), onSuccess, null);
		}


		public Carpa.Collections.IHashObject LoadBillQMCheckData(string billDate, string vchcodes, string dlyorders) {
			object[] _arguments = {billDate, vchcodes, dlyorders};
			string[] _names = {"billDate", "vchcodes", "dlyorders"};
			return base.Invoke<Carpa.Collections.IHashObject>("LoadBillQMCheckData", new Carpa.Collections.HashObject(_names, _arguments));
		}
	}
}
