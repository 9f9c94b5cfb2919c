/*
 * Requests an IList of rows from the DepartmentMutilColBalanceService endpoint. It adds
 * GetDataSource, in a callback form and a returning form, to what AssReportParentServiceProxy
 * offers.
 */
using System.Collections;
using Carpa.Collections;
using Carpa.Net;
using IndustryTradeServer.FAManage.Report.AssReport.Proxy;
namespace IndustryTradeServer.FAManage.Report.AssReport.DepartmentReport.Proxy
{
	public class DepartmentMutilColBalanceServiceProxy : AssReportParentServiceProxy
	{
		public DepartmentMutilColBalanceServiceProxy() : base("IndustryTradeServer/IndustryTradeServer.FAManage.Report.AssReport.DepartmentReport.DepartmentMutilColBalanceService.ajax")
		{
		}
		public void GetDataSource(IHashObject param, WebServiceSucceedEventHandler<IList> onSuccess)
		{
			// The whole param object travels under the single key "param", so any options must be
			// set inside it before the call.
			base.Invoke<IList>("GetDataSource", new HashObject
			{
				{
					"param",
					param
				}
			}, onSuccess, null);
		}
		public IList GetDataSource(IHashObject param)
		{
			return base.Invoke<IList>("GetDataSource", new HashObject
			{
				{
					"param",
					param
				}
			});
		}
	}
}
