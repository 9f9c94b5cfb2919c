/*
 * Does for the VendorAtypeBalanceQueryService path what the department query proxy does: an
 * AssReportQueryParentServiceProxy subclass whose only member is the constructor that sets the
 * path.
 */
using Carpa.Net;
using Carpa.Collections;
using IndustryTradeServer.FAManage.Report.AssReport.Proxy;
using IndustryTradeServer.FAManage.Report.AssReport.VendorReport.Proxy;

namespace IndustryTradeServer.FAManage.Report.AssReport.VendorReport.Proxy
{

	/// <summary>
	/// Interface Proxy class implementation.
	/// </summary>
	public class VendorAtypeBalanceQueryServiceProxy : AssReportQueryParentServiceProxy
	{
		public VendorAtypeBalanceQueryServiceProxy(): base("IndustryTradeServer/IndustryTradeServer.FAManage.Report.AssReport.VendorReport.VendorAtypeBalanceQueryService.ajax")
		{
		}
	}
}
