/*
 * Wraps remote calls to the EmployeeInfoService path given to the BaseSimpleTypeInfoServiceProxy
 * base. Each method packs its arguments into a HashObject whose key strings copy the parameter
 * names, then calls the inherited Invoke with the remote method name as a string. CheckOP alone
 * also has an overload that returns Invoke's bool to the caller instead of taking a handler.
 */
namespace CommonServer.BaseTypeInfo.Proxy {
	using Carpa.Net;
	using Carpa.Collections;
	using System.Collections;

	public class EmployeeInfoServiceProxy : BaseSimpleTypeInfoServiceProxy {
		public EmployeeInfoServiceProxy() : base("CommonServer/CommonServer.BaseTypeInfo.EmployeeInfoService.ajax") {
		}

		public void EType(IList procParam, bool isAdd, WebServiceSucceedEventHandler<IHashObject> onSuccess) {
			Invoke<IHashObject>("EType", new HashObject(new string[]{"procParam", "isAdd"}, new object[]{procParam, isAdd}), onSuccess);
		}

		public void CheckOP(string etypeid, WebServiceSucceedEventHandler<bool> onSuccess) {
			Invoke<bool>("CheckOP", new HashObject(new string[]{"etypeid"}, new object[]{etypeid}), onSuccess);
		}

		public bool CheckOP(string etypeid) {
			return Invoke<bool>("CheckOP", new HashObject(new string[]{"etypeid"}, new object[]{etypeid}));
		}

		public void GetEmployeeByID(string etypeid, WebServiceSucceedEventHandler<IHashObject> onSuccess) {
			Invoke<IHashObject>("GetEmployeeByID", new HashObject(new string[]{"etypeid"}, new object[]{etypeid}), onSuccess);
		}

		public void CheckXunJia(string typeid, WebServiceSucceedEventHandler<bool> onSuccess) {
			Invoke<bool>("CheckXunJia", new HashObject(new string[]{"typeid"}, new object[]{typeid}), onSuccess);
		}
	}
}
