/*
 * Points the CSComeAndGoDetail base proxy at the CType detail service path, adding no calls of its
 * own.
 */
namespace IndustryTradeServer.CAManage.Report.Proxy
{
    public class CTypeComeAndGoDetailServiceProxy : CSComeAndGoDetailBaseServiceProxy
    {
        public CTypeComeAndGoDetailServiceProxy() : base("IndustryTradeServer/IndustryTradeServer.CAManage.Report.CTypeComeAndGoDetailService.ajax")
        {
        }
    }
}
