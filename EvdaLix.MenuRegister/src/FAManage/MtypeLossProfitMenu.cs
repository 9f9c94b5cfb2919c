/*
 * Opens the profit-and-loss report for Mtype. It reuses DepartLossProfitQuery.gaml with
 * QueryBaseType "Mtype", and the form's Ok event opens MtypeLossProfit.gaml with the form's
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
    public class MtypeLossProfitMenu : IMenu
    {
        public void LoadMenu(MenuParameters parameters)
        {
            IHashObject Params = new HashObject();
            // This value tells the shared query form apart from the "DepartMent" variant in
            // DepartLossProfitMenu.
            Params["QueryBaseType"] = "Mtype";
            Form form = PageManager.ShowModal(string.Format("{0}/FAManage/Report/DepartLossProfitQuery.gaml", "IndustryTrade"), Params);
            form.Ok += (sender, e) =>
            {
                PageManager.ShowPage(string.Format("{0}/FAManage/Report/MtypeLossProfit.gaml", "IndustryTrade"), form.PageParams);
            };
        }
    }
}
