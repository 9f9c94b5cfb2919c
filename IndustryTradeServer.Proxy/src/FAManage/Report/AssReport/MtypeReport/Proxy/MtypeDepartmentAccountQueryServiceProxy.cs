/*
 * Binds MtypeAccountQueryParentServiceProxy to the department account query service address; no
 * members beyond the constructor.
 */
using System.Windows;
using System.Windows.Browser;
using Carpa.Net;

namespace IndustryTradeServer.FAManage.Report.AssReport.MtypeReport.Proxy
{
    public class MtypeDepartmentAccountQueryServiceProxy : MtypeAccountQueryParentServiceProxy
    {
        public MtypeDepartmentAccountQueryServiceProxy()
            : base( "IndustryTradeServer/IndustryTradeServer.FAManage.Report.AssReport.MtypeReport.MtypeDepartmentAccountQueryService.ajax" )
        {}
	}
}
