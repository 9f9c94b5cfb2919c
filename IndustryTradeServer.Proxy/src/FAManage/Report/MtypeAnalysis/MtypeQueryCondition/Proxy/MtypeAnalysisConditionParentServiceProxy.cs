/*
 * Abstract middle layer that adds two lookup operations to AccountQueryBaseServiceProxy. Concrete
 * subclasses such as DepartmentMtypeAnalysisConditionServiceProxy supply the service path, so the
 * same calls reach whichever service that subclass names.
 */
using Carpa.Collections;
using Carpa.Net;

namespace IndustryTradeServer.FAManage.Report.MtypeAnalysis.MtypeQueryCondition.Proxy
{
	/// <summary>
	/// MtypeAnalysisConditionParentService Service Proxy.
	/// </summary>
	public abstract class MtypeAnalysisConditionParentServiceProxy : IndustryTradeServer.FAManage.Common.Proxy.AccountQueryBaseServiceProxy
	{
		protected MtypeAnalysisConditionParentServiceProxy(string servicePath) : base(servicePath) {}
		
			/// <summary>
			/// parTypeId is sent under the key "parTypeId", and the result comes back as an
			/// IHashObject, which the proxy returns without inspecting.
			/// </summary>
			public void GetMtypeTreeData(string parTypeId, WebServiceSucceedEventHandler<IHashObject> onSuccess) {
			base.Invoke<IHashObject>("GetMtypeTreeData", new HashObject(new string [] { "parTypeId" }, new object [] { parTypeId }), onSuccess, null);
		}

		public IHashObject GetMtypeTreeData(string parTypeId) {
            return base.Invoke<IHashObject>("GetMtypeTreeData", new HashObject(new string [] { "parTypeId" }, new object [] { parTypeId }));
		}
	
			/// <summary>
			/// The string result is returned as Invoke produced it.
			/// </summary>
			public void GetAtypeMtypeId(string atypeId, WebServiceSucceedEventHandler<string> onSuccess) {
			base.Invoke<string>("GetAtypeMtypeId", new HashObject(new string [] { "atypeId" }, new object [] { atypeId }), onSuccess, null);
		}

		public string GetAtypeMtypeId(string atypeId) {
            return base.Invoke<string>("GetAtypeMtypeId", new HashObject(new string [] { "atypeId" }, new object [] { atypeId }));
		}
	}
}
