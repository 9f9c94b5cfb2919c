/*
 * Supplies report data from the EmployeeMtypeAnalysisService endpoint. GetEmployee sends an int
 * level and gets an IList, and GetMtypeAnalysisData sends a queryParams object and gets an IList.
 * Only GetEmployee also has an overload that returns the list to the caller; GetMtypeAnalysisData
 * delivers its rows through the callback alone.
 */
using System.Collections;
using Carpa.Collections;
using Carpa.Net;
using CommonServer;
namespace IndustryTradeServer.FAManage.Report.MtypeAnalysis.Proxy
{
	public class EmployeeMtypeAnalysisServiceProxy : MtypeAnalysisReportParentServiceProxy
	{
		public EmployeeMtypeAnalysisServiceProxy() : base("IndustryTradeServer/IndustryTradeServer.FAManage.Report.MtypeAnalysis.EmployeeMtypeAnalysisService.ajax")
		{
		}
		public void GetEmployee(int level, WebServiceSucceedEventHandler<IList> onSuccess)
		{
			base.Invoke<IList>("GetEmployee", new HashObject
			{
				{
					"level",
					level
				}
			}, onSuccess, null);
		}
		public IList GetEmployee(int level)
		{
			return base.Invoke<IList>("GetEmployee", new HashObject
			{
				{
					"level",
					level
				}
			});
		}
		public void GetMtypeAnalysisData(IHashObject queryParams, WebServiceSucceedEventHandler<IList> onSuccess)
		{
			// queryParams is passed whole under one key.
			base.Invoke<IList>("GetMtypeAnalysisData", new HashObject
			{
				{
					"queryParams",
					queryParams
				}
			}, onSuccess, null);
		}
	}
}
