/*
 * Four menu entries for customer balance reports that all work the same way: ShowModal opens a
 * Query dialog, and a handler on that dialog's Ok event opens the matching report page with the
 * dialog's PageParams. The classes share no state, each call creates its own form and handler, and
 * none reads its MenuParameters. All paths resolve under
 * IndustryTrade/FAManage/Report/AssReport/CustomerReport.
 */
using Galbenia.Windows.Controls;
using Galbenia.Windows.Common;
using ClientCommonLibrary.Common;
using CommonClient.Common;

namespace EvdaLix.MenuRegister.FAManage
{
    /// <summary>
    /// Pairs CustomerAtypeBalanceQuery with CustomerAtypeBalance; the page names put Customer
    /// first.
    /// </summary>
    public class CustomerAtypeBalanceMenu : IMenu
    {
        #region
        //这里是一些简单窗口的菜单
        #endregion


        public void LoadMenu(MenuParameters parameters)
        {
            Form form = PageManager.ShowModal(string.Format("{0}/FAManage/Report/AssReport/CustomerReport/CustomerAtypeBalanceQuery.gaml", "IndustryTrade"));

            form.Ok += delegate(object sender, System.ComponentModel.CancelEventArgs e)
            {
                // PageParams is read when Ok fires, so the report receives whatever the query
                // dialog holds then.
                PageManager.ShowPage(string.Format("{0}/FAManage/Report/AssReport/CustomerReport/CustomerAtypeBalance.gaml", "IndustryTrade"), form.PageParams);
            };
        }
    }

    /// <summary>
    /// Mirror of the class above with Atype first: AtypeCustomerBalanceQuery leads to
    /// AtypeCustomerBalance.
    /// </summary>
    public class AtypeCustomerBalanceMenu : IMenu
    {
        public void LoadMenu(MenuParameters parameters)
        {
            Form form = PageManager.ShowModal(string.Format("{0}/FAManage/Report/AssReport/CustomerReport/AtypeCustomerBalanceQuery.gaml", "IndustryTrade"));

            form.Ok += delegate(object sender, System.ComponentModel.CancelEventArgs e)
            {
                PageManager.ShowPage(string.Format("{0}/FAManage/Report/AssReport/CustomerReport/AtypeCustomerBalance.gaml", "IndustryTrade"), form.PageParams);
            };
        }
    }

    /// <summary>
    /// Pairs CustomerThreeColBalanceQuery with CustomerThreeColBalance.
    /// </summary>
    public class CustomerThreeColBalanceMenu : IMenu
    {
        public void LoadMenu(MenuParameters parameters)
        {
            Form form = PageManager.ShowModal(string.Format("{0}/FAManage/Report/AssReport/CustomerReport/CustomerThreeColBalanceQuery.gaml", "IndustryTrade"));

            form.Ok += delegate(object sender, System.ComponentModel.CancelEventArgs e)
            {
                PageManager.ShowPage(string.Format("{0}/FAManage/Report/AssReport/CustomerReport/CustomerThreeColBalance.gaml", "IndustryTrade"), form.PageParams);
            };
        }
    }

    /// <summary>
    /// Pairs CustomerMutilColBalanceQuery with CustomerMutilColBalance; the Mutil spelling must
    /// match the .gaml file names.
    /// </summary>
    public class CustomerMutilColBalanceMenu : IMenu
    {
        public void LoadMenu(MenuParameters parameters)
        {
            Form form = PageManager.ShowModal(string.Format("{0}/FAManage/Report/AssReport/CustomerReport/CustomerMutilColBalanceQuery.gaml", "IndustryTrade"));

            // The handler leaves e.Cancel as it is, so opening the report never cancels the
            // dialog's Ok.
            form.Ok += delegate(object sender, System.ComponentModel.CancelEventArgs e)
            {
                PageManager.ShowPage(string.Format("{0}/FAManage/Report/AssReport/CustomerReport/CustomerMutilColBalance.gaml", "IndustryTrade"), form.PageParams);
            };
        }
    }

}
