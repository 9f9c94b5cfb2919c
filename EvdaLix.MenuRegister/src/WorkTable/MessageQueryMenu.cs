/*
 * Opens the message query report. It sets three user-defined fields to "0", clears the employee id
 * and derives a date range from the login date and the initial date. It then loads the
 * MsgQureyCondition query with MenuFunc.LoadMenu.
 */
using System;
using Carpa.Collections;
using Galbenia.Windows.Controls;
using ClientCommonLibrary.Common;

namespace EvdaLix.MenuRegister.WorkTable
{
    /// <summary>
    /// 消息查询报表菜单入口加载
    /// </summary>
    public class MessageQueryMenu : IMenu
    {
        #region IMenu 成员

        public void LoadMenu(MenuParameters parameters)
        {
            TBasicParams tbParam = new TBasicParams();
            tbParam.UserDefined01 = "0";
            tbParam.UserDefined02 = "0";
            tbParam.UserDefined03 = "0";
            tbParam.ETypeId = "";
            // Both values are parsed with DateTime.Parse, so each must be a parseable date string,
            // or a FormatException is thrown. If the login date is earlier than the initial date,
            // both ends become the login date; otherwise the range runs from the initial date to
            // the login date. Either way BeginDate is never after EndDate.
            if (DateTime.Parse(GlobalStaticParams.CurrLogOnDate) < DateTime.Parse(GlobalStaticParams.IniDate))
            {
                tbParam.BeginDate = GlobalStaticParams.CurrLogOnDate;
                tbParam.EndDate = GlobalStaticParams.CurrLogOnDate;
            }
            else
            {
                tbParam.BeginDate = GlobalStaticParams.IniDate;
                tbParam.EndDate = GlobalStaticParams.CurrLogOnDate;
            }
            CommonClient.Common.ReportQueryCondition q = new CommonClient.Common.ReportQueryCondition(tbParam);

            CommonClient.Common.MenuFunc.LoadMenu(q.MsgQureyCondition(), string.Format("{0}/WorkTable/Report/MessageQuery.gaml", "IndustryTrade"), parameters.LoadParams, false);
        }

        #endregion
    }
}
