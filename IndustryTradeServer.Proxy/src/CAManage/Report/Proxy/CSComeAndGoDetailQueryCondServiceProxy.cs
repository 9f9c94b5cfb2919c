/*
 * Points the inherited page proxy at the CSComeAndGoDetail query condition service path, with no
 * calls of its own.
 */
namespace IndustryTradeServer.CAManage.Report.Proxy
{
    using Carpa.Net;

    public class CSComeAndGoDetailQueryCondServiceProxy : PageServiceProxy
    {
        public CSComeAndGoDetailQueryCondServiceProxy() : base("IndustryTradeServer/IndustryTradeServer.CAManage.Report.CSComeAndGoDetailQueryCondService.ajax")
        {
        }
    }
}
