/*
 * Points the MtypeAccount parent proxy at the MtypeVendorAccount service path, adding no calls of
 * its own.
 */
namespace IndustryTradeServer.FAManage.Report.AssReport.MtypeReport.Proxy
{
    public class MtypeVendorAccountServiceProxy : MtypeAccountParentServiceProxy
    {
        public MtypeVendorAccountServiceProxy() : base("IndustryTradeServer/IndustryTradeServer.FAManage.Report.AssReport.MtypeReport.MtypeVendorAccountService.ajax")
        {
        }
    }
}
