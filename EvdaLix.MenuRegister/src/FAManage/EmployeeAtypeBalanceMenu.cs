/*
 * Opens the employee-by-account balance report. A modal query form collects the conditions, and
 * its Ok event opens the report page with the form's PageParams.
 */
using System.Windows;
using System.Windows.Controls;
using Carpa.Collections;
using Galbenia.Windows.Controls;
using ClientCommonLibrary.Common;
using CommonClient.Common;

namespace EvdaLix.MenuRegister.FAManage
{
    public class EmployeeAtypeBalanceMenu : IMenu
    {
        public void LoadMenu(MenuParameters parameters)
        {
            // This pairs with AtypeEmployeeBalanceMenu: the same EmployeeReport folder, with the
            // query and report pages in the other order.
            Form form = PageManager.ShowModal(string.Format("{0}/FAManage/Report/AssReport/EmployeeReport/EmployeeAtypeBalanceQuery.gaml", "IndustryTrade"));
            form.Ok += (sender, e) =>
            {
                PageManager.ShowPage(string.Format("{0}/FAManage/Report/AssReport/EmployeeReport/EmployeeAtypeBalance.gaml", "IndustryTrade"), form.PageParams);
            };
        }
    }
}
