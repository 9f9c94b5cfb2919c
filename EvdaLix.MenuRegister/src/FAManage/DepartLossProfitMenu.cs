/*
 * Opens the department profit-and-loss report. The shared DepartLossProfitQuery form is opened
 * with QueryBaseType set to "DepartMent", and its Ok event opens the report page with the form's
 * PageParams.
 */
using System.Windows;
using System.Windows.Controls;
using Carpa.Collections;
using Galbenia.Windows.Controls;
using ClientCommonLibrary.Common;
using CommonClient.Common;

namespace EvdaLix.MenuRegister.FAManage
{
    public class DepartLossProfitMenu : IMenu
    {
        public void LoadMenu(MenuParameters parameters)
        {
            IHashObject Params = new HashObject();
            // Selects this variant of the shared query form; MtypeLossProfitMenu opens the same
            // form with "Mtype" and then a different report page.
            Params["QueryBaseType"] = "DepartMent";
            Form form = PageManager.ShowModal(string.Format("{0}/FAManage/Report/DepartLossProfitQuery.gaml", "IndustryTrade"), Params);
            form.Ok += (sender, e) =>
            {
                PageManager.ShowPage(string.Format("{0}/FAManage/Report/DepartLossProfit.gaml", "IndustryTrade"), form.PageParams);
            };
        }
    }
}
