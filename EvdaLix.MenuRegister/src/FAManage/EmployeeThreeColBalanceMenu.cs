/*
 * Opens the employee three-column balance report. A modal query form in the EmployeeReport folder
 * collects the conditions, and its Ok event opens the report page with the form's PageParams.
 */
using System.Windows;
using Carpa.Collections;
using Galbenia.Windows.Controls;
using ClientCommonLibrary.Common;
using CommonClient.Common;

namespace EvdaLix.MenuRegister.FAManage
{
    public class EmployeeThreeColBalanceMenu : IMenu
    {
        public void LoadMenu(MenuParameters parameters)
        {
            // The query form is opened without parameters.
            Form form = PageManager.ShowModal(string.Format("{0}/FAManage/Report/AssReport/EmployeeReport/EmployeeThreeColBalanceQuery.gaml", "IndustryTrade"));
            form.Ok += (sender, e) =>
            {
                PageManager.ShowPage(string.Format("{0}/FAManage/Report/AssReport/EmployeeReport/EmployeeThreeColBalance.gaml", "IndustryTrade"), form.PageParams);
            };
        }
    }
}
