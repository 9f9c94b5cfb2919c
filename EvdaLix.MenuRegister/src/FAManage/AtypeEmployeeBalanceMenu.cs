/*
 * Opens the account-by-employee balance report from a modal query form. The form's Ok event opens
 * the report page and hands it whatever the form's PageParams hold at that moment.
 */
using System.Windows;
using System.Windows.Controls;
using Carpa.Collections;
using Galbenia.Windows.Controls;
using ClientCommonLibrary.Common;
using CommonClient.Common;

namespace EvdaLix.MenuRegister.FAManage
{
    public class AtypeEmployeeBalanceMenu : IMenu
    {
        public void LoadMenu(MenuParameters parameters)
        {
            // The query form is opened without a parameter object, unlike the menus here that pass
            // a HashObject.
            Form form = PageManager.ShowModal(string.Format("{0}/FAManage/Report/AssReport/EmployeeReport/AtypeEmployeeBalanceQuery.gaml", "IndustryTrade"));
            form.Ok += (sender, e) =>
            {
                PageManager.ShowPage(string.Format("{0}/FAManage/Report/AssReport/EmployeeReport/AtypeEmployeeBalance.gaml", "IndustryTrade"), form.PageParams);
            };
        }
    }
}
