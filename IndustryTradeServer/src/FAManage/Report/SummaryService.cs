/*
 * Adds nothing to AccountQueryBaseService; all behavior is inherited from it.
 */
namespace IndustryTradeServer.FAManage.Report
{
    public class SummaryService : IndustryTradeServer.FAManage.Common.AccountQueryBaseService
    {
    }
}
