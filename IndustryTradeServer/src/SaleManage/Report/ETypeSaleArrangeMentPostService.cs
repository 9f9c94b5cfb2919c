/*
 * Employee sales summary page that adds nothing to SellGatherBaseService; Initialize only calls
 * the base.
 */
using System.Web;
using Galbenia.Web.Ajax;
using Galbenia.Web.Script;
using CommonServer;
using CommonServer.Report;
using ServerCommonLibrary.Common;
using ServerCommonLibrary.Proc;
using Galbenia.XiWa.Script;

namespace IndustryTradeServer.SaleManage.Report
{
    public class ETypeSaleArrangeMentPostService : SellGatherBaseService
    {
        public override void Initialize()
        {
            base.Initialize();
        }
    }
}
