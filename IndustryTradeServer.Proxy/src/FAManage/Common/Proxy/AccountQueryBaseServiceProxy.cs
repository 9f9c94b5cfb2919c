/*
 * Client-side calls to a remote service whose path each subclass supplies, adding four operations
 * to the inherited FAManageServiceProxy ones. Every operation comes as a pair. One overload takes
 * a success handler and returns nothing; the other blocks and returns the result of base.Invoke.
 * Both pack their arguments into a HashObject under fixed key strings before the call.
 */
using System.Collections;
using System.Collections.Generic;
using Carpa.Collections;
using Carpa.Net;

namespace IndustryTradeServer.FAManage.Common.Proxy
{
	/// <summary>
	/// AccountQueryBaseService Service Proxy.
	/// </summary>
	public abstract class AccountQueryBaseServiceProxy : FAManageServiceProxy
	{
		/// <summary>
		/// Abstract, so only subclasses construct it; the path they pass goes unchanged to
		/// FAManageServiceProxy.
		/// </summary>
		protected AccountQueryBaseServiceProxy(string servicePath) : base(servicePath) {}
		
			public void GetPeriodStartDate(int period, WebServiceSucceedEventHandler<string> onSuccess) {
			base.Invoke<string>("GetPeriodStartDate", new HashObject(new string [] { "period" }, new object [] { period }), onSuccess, null);
		}

		public string GetPeriodStartDate(int period) {
            return base.Invoke<string>("GetPeriodStartDate", new HashObject(new string [] { "period" }, new object [] { period }));
		}
	
			public void GetPeriodEndDate(int period, WebServiceSucceedEventHandler<string> onSuccess) {
			base.Invoke<string>("GetPeriodEndDate", new HashObject(new string [] { "period" }, new object [] { period }), onSuccess, null);
		}

		public string GetPeriodEndDate(int period) {
            return base.Invoke<string>("GetPeriodEndDate", new HashObject(new string [] { "period" }, new object [] { period }));
		}
	
			public void GetAllAccountBook(string moduleName, WebServiceSucceedEventHandler<IList> onSuccess) {
			base.Invoke<IList>("GetAllAccountBook", new HashObject(new string [] { "moduleName" }, new object [] { moduleName }), onSuccess, null);
		}

		public IList GetAllAccountBook(string moduleName) {
            return base.Invoke<IList>("GetAllAccountBook", new HashObject(new string [] { "moduleName" }, new object [] { moduleName }));
		}
	
			/// <summary>
			/// The caller's IHashObject is nested as a single value under the key "param", not
			/// merged into the outer HashObject.
			/// </summary>
			public void OperatMyAccountBook(IHashObject param, WebServiceSucceedEventHandler onSuccess) {
			base.Invoke("OperatMyAccountBook", new HashObject(new string [] { "param" }, new object [] { param }), onSuccess, null);
		}

		public void OperatMyAccountBook(IHashObject param) {
			base.Invoke("OperatMyAccountBook", new HashObject(new string [] { "param" }, new object [] { param }));
		}
	}
}
