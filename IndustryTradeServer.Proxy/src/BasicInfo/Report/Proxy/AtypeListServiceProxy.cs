/*
 * Client-side stub for a remote service: each method packs its parameters into a HashObject built
 * from a names array and a values array, then calls the base Invoke with the remote method name.
 * Most operations have two overloads, one handing the typed result to onSuccess and one returning
 * it from Invoke directly. The class keeps no fields of its own.
 */
using System.Collections;

using Carpa.Net;


namespace IndustryTradeServer.BasicInfo.Report.Proxy {
	public class AtypeListServiceProxy : PageServiceProxy {

		/// <summary>
		/// Every call in this class goes to this path, which names the server-side service class,
		/// so a rename on the server side must be matched here.
		/// </summary>
		public AtypeListServiceProxy() : base("IndustryTradeServer/IndustryTradeServer.BasicInfo.Report.AtypeListService.ajax") {
		}


		/// <summary>
		/// With no parameters, an empty HashObject is sent rather than null.
		/// </summary>
		public void GetAtypeClass(WebServiceSucceedEventHandler<IList> onSuccess) {
			base.Invoke<IList>("GetAtypeClass", new Carpa.Collections.HashObject(), onSuccess, null);
		}


		/// <summary>
		/// Names and values pair by position, so a new parameter must sit at the same index in both
		/// arrays; this form gives the bool to onSuccess.
		/// </summary>
		public void CheckSysCon(int conId, WebServiceSucceedEventHandler<bool> onSuccess) {
			object[] _arguments = {conId};
			string[] _names = {"conId"};
			base.Invoke<bool>("CheckSysCon", new Carpa.Collections.HashObject(_names, _arguments), onSuccess, null);
		}


		public bool CheckSysCon(int conId) {
			object[] _arguments = {conId};
			string[] _names = {"conId"};
			return base.Invoke<bool>("CheckSysCon", new Carpa.Collections.HashObject(_names, _arguments));
		}


		/// <summary>
		/// Calls the non-generic Invoke with an untyped handler, so no result type is declared for
		/// this call.
		/// </summary>
		public void DeleteAtype(string typeId, WebServiceSucceedEventHandler onSuccess) {
			object[] _arguments = {typeId};
			string[] _names = {"typeId"};
			base.Invoke("DeleteAtype", new Carpa.Collections.HashObject(_names, _arguments), onSuccess, null);
		}


		/// <summary>
		/// Keys go exactly as written, so "typeid" here and "typeId" in DeleteAtype are different
		/// strings, and each must match what the service reads.
		/// </summary>
		public void LocateAtype(string typeid, WebServiceSucceedEventHandler<string> onSuccess) {
			object[] _arguments = {typeid};
			string[] _names = {"typeid"};
			base.Invoke<string>("LocateAtype", new Carpa.Collections.HashObject(_names, _arguments), onSuccess, null);
		}


		public void GetUserCode(string typeid, WebServiceSucceedEventHandler<string> onSuccess) {
			object[] _arguments = {typeid};
			string[] _names = {"typeid"};
			base.Invoke<string>("GetUserCode", new Carpa.Collections.HashObject(_names, _arguments), onSuccess, null);
		}


		public string GetUserCode(string typeid) {
			object[] _arguments = {typeid};
			string[] _names = {"typeid"};
			return base.Invoke<string>("GetUserCode", new Carpa.Collections.HashObject(_names, _arguments));
		}


		public void CheckAtype(string atypeid, WebServiceSucceedEventHandler<IList> onSuccess) {
			object[] _arguments = {atypeid};
			string[] _names = {"atypeid"};
			base.Invoke<IList>("CheckAtype", new Carpa.Collections.HashObject(_names, _arguments), onSuccess, null);
		}


		public void GetLeveal(string atypeid, WebServiceSucceedEventHandler<int> onSuccess) {
			object[] _arguments = {atypeid};
			string[] _names = {"atypeid"};
			base.Invoke<int>("GetLeveal", new Carpa.Collections.HashObject(_names, _arguments), onSuccess, null);
		}


		public int GetLeveal(string atypeid) {
			object[] _arguments = {atypeid};
			string[] _names = {"atypeid"};
			return base.Invoke<int>("GetLeveal", new Carpa.Collections.HashObject(_names, _arguments));
		}


		public void GetAtypeSealUpKeep(string atypeid, WebServiceSucceedEventHandler<int> onSuccess) {
			object[] _arguments = {atypeid};
			string[] _names = {"atypeid"};
			base.Invoke<int>("GetAtypeSealUpKeep", new Carpa.Collections.HashObject(_names, _arguments), onSuccess, null);
		}


		public int GetAtypeSealUpKeep(string atypeid) {
			object[] _arguments = {atypeid};
			string[] _names = {"atypeid"};
			return base.Invoke<int>("GetAtypeSealUpKeep", new Carpa.Collections.HashObject(_names, _arguments));
		}


		/// <summary>
		/// The result is an IHashObject read by key, not a single value; the overload below returns
		/// the same result without a callback.
		/// </summary>
		public void CheckAtypeUsed(string AAtypeId, WebServiceSucceedEventHandler<Carpa.Collections.IHashObject> onSuccess) {
			object[] _arguments = {AAtypeId};
			string[] _names = {"AAtypeId"};
			base.Invoke<Carpa.Collections.IHashObject>("CheckAtypeUsed", new Carpa.Collections.HashObject(_names, _arguments), onSuccess, null);
		}


		public Carpa.Collections.IHashObject CheckAtypeUsed(string AAtypeId) {
			object[] _arguments = {AAtypeId};
			string[] _names = {"AAtypeId"};
			return base.Invoke<Carpa.Collections.IHashObject>("CheckAtypeUsed", new Carpa.Collections.HashObject(_names, _arguments));
		}
	}
}
