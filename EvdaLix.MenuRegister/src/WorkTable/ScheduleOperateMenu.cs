/*
 * Opens the schedule entry dialog modally, passing mode "A" and a default begin time.
 */
using Carpa.Collections;
using Galbenia.Windows.Controls;
using ClientCommonLibrary.Common;

namespace EvdaLix.MenuRegister.WorkTable
{
    /// <summary>
    /// 日程安排操作菜单入口加载
    /// </summary>
    public class ScheduleOperateMenu : IMenu
    {
        #region IMenu 成员

        public void LoadMenu(MenuParameters parameters)
        {
            IHashObject paramData = new HashObject();
            paramData["cMode"] = "A";
            // The default begin time is the current login date held in GlobalStaticParams, not the
            // machine clock.
            paramData["DftBeginTime"] = GlobalStaticParams.CurrLogOnDate;
            PageManager.ShowModal(string.Format("{0}/WorkTable/BusinessManage/Memorandum/ScheduleOperate.gaml", "IndustryTrade"), paramData);
        }


        #endregion
    }
}
