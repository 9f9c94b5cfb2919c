/*
 * Two proxy classes are declared here. An abstract base adds the GetLimitIntoDetail call to
 * BaseReportServiceProxy and takes its service path from subclasses. A concrete subclass supplies
 * the fixed ajax path of the B report service.
 */
#pragma warning disable 1591

namespace IndustryTradeServer.BuyManage.Report.Proxy
{
	using Carpa.Net;
	using Carpa.Collections;
	using CommonServer.Report.Proxy;
	
	public abstract partial class BuyQualityInspectionGatherBaseServiceProxy : BaseReportServiceProxy
	{
		/// <summary>
		/// Protected, so only subclasses decide which remote service path the shared
		/// GetLimitIntoDetail call targets.
		/// </summary>
		protected BuyQualityInspectionGatherBaseServiceProxy(string servicePath) : base(servicePath)
		{
		}

		public void GetLimitIntoDetail(WebServiceSucceedEventHandler<bool> onSuccess)
		{
			this.Invoke<bool>("GetLimitIntoDetail", new HashObject(), onSuccess, null);
		}

		public bool GetLimitIntoDetail()
		{
			return this.Invoke<bool>("GetLimitIntoDetail", new HashObject());
		}

	}

}

namespace IndustryTradeServer.BuyManage.Report.Proxy
{
	public partial class BuyQualityInspectionGatherBServiceProxy : BuyQualityInspectionGatherBaseServiceProxy
	{
		public BuyQualityInspectionGatherBServiceProxy() :
				base("IndustryTradeServer/IndustryTradeServer.BuyManage.Report.BuyQualityInspectionGatherBService.ajax")
		{
		}
	}

}

#pragma warning restore 1591
