/*
 * Builds the reject notice query conditions from a default TBasicParams via
 * ReportQueryCondition.CondRejectNotice, and passes them with the RejectNoticeQuery report page
 * path and the caller's load parameters to MenuFunc.LoadMenu.
 */
using ClientCommonLibrary.Common;
using CommonClient.Common;

namespace EvdaLix.MenuRegister.BuyManage
{
    /// <summary>
    /// 不合理品报告单查询
    /// </summary>
    public class RejectNoticeMenu : IMenu
    {
        public void LoadMenu(ClientCommonLibrary.Common.MenuParameters parameters)
        {
            TBasicParams b = new TBasicParams();
            ReportQueryCondition reportCondition = new ReportQueryCondition(b);
            MenuFunc.LoadMenu(reportCondition.CondRejectNotice(), string.Format("{0}/BuyManage/Report/RejectNoticeQuery.gaml", Assemblys.str_IndustryTrade), parameters.LoadParams, false);
        }
    }
}
