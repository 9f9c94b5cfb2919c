/*
 * Shows the employee multi-column balance query as a modal dialog, then opens the balance page
 * with that dialog's parameters.
 */
using System.Windows;
using System.Windows.Controls;
using Carpa.Collections;
using Galbenia.Windows.Controls;
using ClientCommonLibrary.Common;
using CommonClient.Common;

namespace EvdaLix.MenuRegister.FAManage
{
    public class EmployeeMutilColBalanceMenu : IMenu
    {
        /// <summary>
        /// The incoming parameters are unused; the report gets only what the query dialog collects.
        /// </summary>
        public void LoadMenu(MenuParameters parameters)
        {
            // The Ok handler below captures this Form to read its PageParams.
            Form form = PageManager.ShowModal(string.Format("{0}/FAManage/Report/AssReport/EmployeeReport/EmployeeMutilColBalanceQuery.gaml", "IndustryTrade"));
            // The multi-column balance opens only on Ok, with the conditions collected by the
            // query dialog.
            form.Ok += (sender, e) =>
            {
                PageManager.ShowPage(string.Format("{0}/FAManage/Report/AssReport/EmployeeReport/EmployeeMutilColBalance.gaml", "IndustryTrade"), form.PageParams);
            };
        }
    }
}
