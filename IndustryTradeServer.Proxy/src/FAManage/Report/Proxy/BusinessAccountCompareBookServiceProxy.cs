/*
 * Concrete proxy bound to one ajax path that derives straight from FAManageServiceProxy, skipping
 * the account-book operations, and adds one report query.
 */
using System.Collections;
using System.Collections.Generic;
using Carpa.Collections;
using Carpa.Net;

namespace IndustryTradeServer.FAManage.Report.Proxy
{
	/// <summary>
	/// BusinessAccountCompareBookService Service Proxy.
	/// </summary>
	public class BusinessAccountCompareBookServiceProxy : IndustryTradeServer.FAManage.Common.Proxy.FAManageServiceProxy
	{
		public BusinessAccountCompareBookServiceProxy() : base("IndustryTradeServer/IndustryTradeServer.FAManage.Report.BusinessAccountCompareBookService.ajax") {}
		
			/// <summary>
			/// Only a handler-based overload exists here, so callers must consume the IList in
			/// onSuccess; the four values pair by position with the four key strings.
			/// </summary>
			public void GetBusinessAccountCompareBookData(int mode, int startPeriod, int endPeriod, bool isContainHanpend, WebServiceSucceedEventHandler<IList> onSuccess) {
			base.Invoke<IList>("GetBusinessAccountCompareBookData", new HashObject(new string [] { "mode","startPeriod","endPeriod","isContainHanpend" }, new object [] { mode,startPeriod,endPeriod,isContainHanpend }), onSuccess, null);
		}
	}
}
