/*
 * Opens the accepted task bill report. It fills a TBasicParams, wraps it in a ReportQueryCondition
 * and loads the OutTaskBill condition with MenuFunc.LoadMenu. No paramData is passed here, unlike
 * the multi-condition menus.
 */
using Carpa.Collections;
using CommonClient.Common;
using ClientCommonLibrary.Common;
using Galbenia.Windows.Controls;

namespace EvdaLix.MenuRegister.WorkTable
{
    /// <summary>
    /// 接受任务单报表菜单入口加载
    /// </summary>
    public class InceptTaskBillMenu : IMenu
    {
        #region IMenu 成员

        public void LoadMenu(MenuParameters parameters)
        {

            // Both employee ids are set to empty strings and LMode to -1 before the condition
            // object is built around tbParam.
            TBasicParams tbParam = new TBasicParams();
            tbParam.ETypeId = "";
            tbParam.ETypeId2 = "";
            tbParam.LMode = -1;
            CommonClient.Common.ReportQueryCondition q = new CommonClient.Common.ReportQueryCondition(tbParam);

            // This uses the single-condition LoadMenu rather than LoadMenuMul.
            CommonClient.Common.MenuFunc.LoadMenu(q.OutTaskBill(), string.Format("{0}/WorkTable/Report/InceptTaskBill.gaml", "IndustryTrade"), parameters.LoadParams, false);
        }

        #endregion
    }
}
