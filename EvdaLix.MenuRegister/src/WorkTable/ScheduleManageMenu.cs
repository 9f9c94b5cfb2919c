/*
 * Opens the schedule management page, but only after two checks on the local system year.
 */
using System;
using ClientCommonLibrary.Common;
using Galbenia.Windows.Controls;
using Carpa.Collections;
using System.Windows.Controls;
using System.Windows;
using Galbenia.Windows.Common;

namespace EvdaLix.MenuRegister.WorkTable
{
    /// <summary>
    /// 日程安排管理入口加载
    /// </summary>
    public class ScheduleManageMenu : IMenu
    {
        #region IMenu 成员

        public void LoadMenu(MenuParameters parameters)
        {
            // CheckError receives a condition that is true when the year is before 1990, and the
            // next line does the same for years after 2049. Any year from 1990 to 2049 passes both
            // checks.
            UIUtils.CheckError(DateTime.Now.Year < 1990, "系统日期小于1990年，不能进入该模块。");
            UIUtils.CheckError(DateTime.Now.Year > 2049, "系统日期大于2049年，不能进入该模块。");
            // The page is shown only after both year checks have run.
            PageManager.ShowPage(string.Format("{0}/WorkTable/BusinessManage/Memorandum/ScheduleManage.gaml", "IndustryTrade"));
        }

        #endregion
    }
}
