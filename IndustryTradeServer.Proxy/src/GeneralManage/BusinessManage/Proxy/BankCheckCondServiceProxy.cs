/*
 * Points the inherited page proxy at the BankCheckCond service path; it adds no calls of its own.
 */
namespace IndustryTradeServer.GeneralManage.BusinessManage.Proxy
{
    using Carpa.Collections;
    using Carpa.Net;

    public class BankCheckCondServiceProxy : PageServiceProxy
    {
        public BankCheckCondServiceProxy() : base("IndustryTradeServer/IndustryTradeServer.GeneralManage.BusinessManage.BankCheckCondService.ajax")
        {
        }
    }
}
