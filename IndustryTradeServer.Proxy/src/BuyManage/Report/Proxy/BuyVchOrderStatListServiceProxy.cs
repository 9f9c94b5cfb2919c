/*
 * Points the inherited report proxy at the purchase order statistics list service path, adding no
 * calls of its own.
 */
namespace IndustryTradeServer.BuyManage.Report.Proxy
{
    using CommonServer.Report.Proxy;

    public class BuyVchOrderStatListServiceProxy : BaseReportServiceProxy
    {
        public BuyVchOrderStatListServiceProxy() : base("IndustryTradeServer/IndustryTradeServer.BuyManage.Report.BuyVchOrderStatListService.ajax")
        {
        }
    }
}
