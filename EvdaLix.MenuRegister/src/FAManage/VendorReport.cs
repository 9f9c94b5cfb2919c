/*
 * Four vendor balance report menus sharing one flow: ShowModal opens a Query page, an anonymous Ok
 * handler is attached to the returned form, and that handler opens the paired report page with
 * form.PageParams. The classes have no fields and ignore MenuParameters. All paths resolve under
 * IndustryTrade/FAManage/Report/AssReport/VendorReport.
 */
using Galbenia.Windows.Controls;
using Galbenia.Windows.Common;
using ClientCommonLibrary.Common;
using CommonClient.Common;

namespace EvdaLix.MenuRegister.FAManage
{
    /// <summary>
    /// Opens VendorAtypeBalanceQuery, then VendorAtypeBalance on Ok.
    /// </summary>
    public class VendorAtypeBalanceMenu : IMenu
    {
        #region
        //这里是一些简单窗口的菜单
        #endregion


        public void LoadMenu(MenuParameters parameters)
        {
            Form form = PageManager.ShowModal(string.Format("{0}/FAManage/Report/AssReport/VendorReport/VendorAtypeBalanceQuery.gaml", "IndustryTrade"));

            form.Ok += delegate(object sender, System.ComponentModel.CancelEventArgs e)
            {
                // form is captured by the closure, so the report gets the dialog's PageParams as
                // they stand when Ok is raised.
                PageManager.ShowPage(string.Format("{0}/FAManage/Report/AssReport/VendorReport/VendorAtypeBalance.gaml", "IndustryTrade"), form.PageParams);
            };
        }
    }

    /// <summary>
    /// Atype-first variant: AtypeVendorBalanceQuery leads to AtypeVendorBalance.
    /// </summary>
    public class AtypeVendorBalanceMenu : IMenu
    {
        public void LoadMenu(MenuParameters parameters)
        {
            Form form = PageManager.ShowModal(string.Format("{0}/FAManage/Report/AssReport/VendorReport/AtypeVendorBalanceQuery.gaml", "IndustryTrade"));

            form.Ok += delegate(object sender, System.ComponentModel.CancelEventArgs e)
            {
                PageManager.ShowPage(string.Format("{0}/FAManage/Report/AssReport/VendorReport/AtypeVendorBalance.gaml", "IndustryTrade"), form.PageParams);
            };
        }
    }

    /// <summary>
    /// Opens VendorThreeColBalanceQuery, then VendorThreeColBalance with the dialog's parameters.
    /// </summary>
    public class VendorThreeColBalanceMenu : IMenu
    {
        public void LoadMenu(MenuParameters parameters)
        {
            Form form = PageManager.ShowModal(string.Format("{0}/FAManage/Report/AssReport/VendorReport/VendorThreeColBalanceQuery.gaml", "IndustryTrade"));

            form.Ok += delegate(object sender, System.ComponentModel.CancelEventArgs e)
            {
                PageManager.ShowPage(string.Format("{0}/FAManage/Report/AssReport/VendorReport/VendorThreeColBalance.gaml", "IndustryTrade"), form.PageParams);
            };
        }
    }

    /// <summary>
    /// Opens VendorMutilColBalanceQuery, then VendorMutilColBalance; the Mutil spelling must match
    /// the .gaml names.
    /// </summary>
    public class VendorMutilColBalanceMenu : IMenu
    {
        public void LoadMenu(MenuParameters parameters)
        {
            Form form = PageManager.ShowModal(string.Format("{0}/FAManage/Report/AssReport/VendorReport/VendorMutilColBalanceQuery.gaml", "IndustryTrade"));

            // e.Cancel is left unset, so opening the report does not cancel Ok.
            form.Ok += delegate(object sender, System.ComponentModel.CancelEventArgs e)
            {
                PageManager.ShowPage(string.Format("{0}/FAManage/Report/AssReport/VendorReport/VendorMutilColBalance.gaml", "IndustryTrade"), form.PageParams);
            };
        }
    }

}
