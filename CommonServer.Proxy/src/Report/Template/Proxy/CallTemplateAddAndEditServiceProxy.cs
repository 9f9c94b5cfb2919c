/*
 * Proxy for the CallTemplateAddAndEditService path that wraps eleven remote calls. Every method
 * builds a HashObject from two parallel arrays, key names and boxed values, and passes it with the
 * method name string to the inherited Invoke. Most calls have a handler overload returning void
 * and a value overload returning Invoke's result; GetNewGridData and GetSysValue exist only in
 * handler form. The check methods are typed to bool, the save methods to int or IHashObject.
 */
namespace CommonServer.Report.Template.Proxy {
	using Carpa.Net;
	using Carpa.Collections;
	using System.Collections;

	public class CallTemplateAddAndEditServiceProxy : PageServiceProxy {
		public CallTemplateAddAndEditServiceProxy() : base("CommonServer/CommonServer.Report.Template.CallTemplateAddAndEditService.ajax") {
		}

		public void GetNewGridData(IHashObject param, WebServiceSucceedEventHandler<IList> onSuccess) {
			Invoke<IList>("GetNewGridData", new HashObject(new string[]{"param"}, new object[]{param}), onSuccess);
		}

		public void GetBarCode(string PTypeID, WebServiceSucceedEventHandler<string> onSuccess) {
			Invoke<string>("GetBarCode", new HashObject(new string[]{"PTypeID"}, new object[]{PTypeID}), onSuccess);
		}

		public string GetBarCode(string PTypeID) {
			return Invoke<string>("GetBarCode", new HashObject(new string[]{"PTypeID"}, new object[]{PTypeID}));
		}

		/// <summary>
		/// The int arguments are boxed into the object array; e.g. CheckUsercode(1, "A01", 5)
		/// yields keys type, usercode, ID paired with 1, "A01", 5 by position, so reordering one
		/// array without the other mismatches them.
		/// </summary>
		public void CheckUsercode(int type, string usercode, int ID, WebServiceSucceedEventHandler<bool> onSuccess) {
			Invoke<bool>("CheckUsercode", new HashObject(new string[]{"type", "usercode", "ID"}, new object[]{type, usercode, ID}), onSuccess);
		}

		public bool CheckUsercode(int type, string usercode, int ID) {
			return Invoke<bool>("CheckUsercode", new HashObject(new string[]{"type", "usercode", "ID"}, new object[]{type, usercode, ID}));
		}

		/// <summary>
		/// Same key layout as CheckUsercode with fullname in place of usercode, so both checks
		/// carry type and ID in the same positions.
		/// </summary>
		public void CheckFullName(int type, string fullname, int ID, WebServiceSucceedEventHandler<bool> onSuccess) {
			Invoke<bool>("CheckFullName", new HashObject(new string[]{"type", "fullname", "ID"}, new object[]{type, fullname, ID}), onSuccess);
		}

		public bool CheckFullName(int type, string fullname, int ID) {
			return Invoke<bool>("CheckFullName", new HashObject(new string[]{"type", "fullname", "ID"}, new object[]{type, fullname, ID}));
		}

		public void GetSysValue(string name, WebServiceSucceedEventHandler<int> onSuccess) {
			Invoke<int>("GetSysValue", new HashObject(new string[]{"name"}, new object[]{name}), onSuccess);
		}

		public void CheckDelete(string ptypeid, WebServiceSucceedEventHandler<bool> onSuccess) {
			Invoke<bool>("CheckDelete", new HashObject(new string[]{"ptypeid"}, new object[]{ptypeid}), onSuccess);
		}

		public bool CheckDelete(string ptypeid) {
			return Invoke<bool>("CheckDelete", new HashObject(new string[]{"ptypeid"}, new object[]{ptypeid}));
		}

		public void CheckLeveled(string ptypeid, WebServiceSucceedEventHandler<bool> onSuccess) {
			Invoke<bool>("CheckLeveled", new HashObject(new string[]{"ptypeid"}, new object[]{ptypeid}), onSuccess);
		}

		public bool CheckLeveled(string ptypeid) {
			return Invoke<bool>("CheckLeveled", new HashObject(new string[]{"ptypeid"}, new object[]{ptypeid}));
		}

		/// <summary>
		/// Six entries, keys in the order lMode, VchType, Code, userCode, fullName, comment;
		/// userCode comes before fullName here.
		/// </summary>
		public void SaveData(string lMode, int VchType, int Code, string userCode, string fullName, string comment, WebServiceSucceedEventHandler<IHashObject> onSuccess) {
			Invoke<IHashObject>("SaveData", new HashObject(new string[]{"lMode", "VchType", "Code", "userCode", "fullName", "comment"}, new object[]{lMode, VchType, Code, userCode, fullName, comment}), onSuccess);
		}

		public IHashObject SaveData(string lMode, int VchType, int Code, string userCode, string fullName, string comment) {
			return Invoke<IHashObject>("SaveData", new HashObject(new string[]{"lMode", "VchType", "Code", "userCode", "fullName", "comment"}, new object[]{lMode, VchType, Code, userCode, fullName, comment}));
		}

		/// <summary>
		/// Keys run VchType, fullName, userCode, comment, RowCount, so fullName precedes userCode,
		/// the reverse of SaveData; both are strings, so swapping them at a call site still
		/// compiles.
		/// </summary>
		public void SaveDataAs(int VchType, string fullName, string userCode, string comment, int RowCount, WebServiceSucceedEventHandler<int> onSuccess) {
			Invoke<int>("SaveDataAs", new HashObject(new string[]{"VchType", "fullName", "userCode", "comment", "RowCount"}, new object[]{VchType, fullName, userCode, comment, RowCount}), onSuccess);
		}

		public int SaveDataAs(int VchType, string fullName, string userCode, string comment, int RowCount) {
			return Invoke<int>("SaveDataAs", new HashObject(new string[]{"VchType", "fullName", "userCode", "comment", "RowCount"}, new object[]{VchType, fullName, userCode, comment, RowCount}));
		}

		/// <summary>
		/// Takes the same lMode and Code pair that SaveData and SaveDataDetail send, typed to a
		/// bool result.
		/// </summary>
		public void IsExistNdxId(string lMode, int Code, WebServiceSucceedEventHandler<bool> onSuccess) {
			Invoke<bool>("IsExistNdxId", new HashObject(new string[]{"lMode", "Code"}, new object[]{lMode, Code}), onSuccess);
		}

		public bool IsExistNdxId(string lMode, int Code) {
			return Invoke<bool>("IsExistNdxId", new HashObject(new string[]{"lMode", "Code"}, new object[]{lMode, Code}));
		}

		/// <summary>
		/// The il list goes as one entry beside lMode, VchType and Code, which keep the same
		/// leading order as in SaveData.
		/// </summary>
		public void SaveDataDetail(string lMode, int VchType, int Code, IList il, WebServiceSucceedEventHandler<int> onSuccess) {
			Invoke<int>("SaveDataDetail", new HashObject(new string[]{"lMode", "VchType", "Code", "il"}, new object[]{lMode, VchType, Code, il}), onSuccess);
		}

		public int SaveDataDetail(string lMode, int VchType, int Code, IList il) {
			return Invoke<int>("SaveDataDetail", new HashObject(new string[]{"lMode", "VchType", "Code", "il"}, new object[]{lMode, VchType, Code, il}));
		}
	}
}
