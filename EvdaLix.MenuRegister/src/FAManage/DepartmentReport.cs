/*
 * Four department balance report menus built on one pattern: each opens a Query page with
 * ShowModal, attaches an anonymous handler to the returned form's Ok event, and that handler opens
 * the paired report page with form.PageParams. None of the classes uses its MenuParameters or
 * keeps fields. All pages live under IndustryTrade/FAManage/Report/AssReport/DepartmentReport.
 */
using Galbenia.Windows.Controls;
using Galbenia.Windows.Common;
using ClientCommonLibrary.Common;
using CommonClient.Common;

namespace EvdaLix.MenuRegister.FAManage
{
    /// <summary>
    /// Opens DepartmentAtypeBalanceQuery, then DepartmentAtypeBalance on Ok.
    /// </summary>
    public class DepartmentAtypeBalanceMenu : IMenu
    {
        #region
        //这里是一些简单窗口的菜单
        #endregion


        public void LoadMenu(MenuParameters parameters)
        {
            Form form = PageManager.ShowModal(string.Format("{0}/FAManage/Report/AssReport/DepartmentReport/DepartmentAtypeBalanceQuery.gaml", "IndustryTrade"));

            form.Ok += delegate(object sender, System.ComponentModel.CancelEventArgs e)
            {
                // form is captured by the closure, so the report gets the dialog's PageParams as
                // they stand when Ok is raised.
                PageManager.ShowPage(string.Format("{0}/FAManage/Report/AssReport/DepartmentReport/DepartmentAtypeBalance.gaml", "IndustryTrade"), form.PageParams);
            };
        }
    }

    /// <summary>
    /// Same flow with Atype first: AtypeDepartmentBalanceQuery, then AtypeDepartmentBalance.
    /// </summary>
    public class AtypeDepartmentBalanceMenu : IMenu
    {
        public void LoadMenu(MenuParameters parameters)
        {
            Form form = PageManager.ShowModal(string.Format("{0}/FAManage/Report/AssReport/DepartmentReport/AtypeDepartmentBalanceQuery.gaml", "IndustryTrade"));

            form.Ok += delegate(object sender, System.ComponentModel.CancelEventArgs e)
            {
                PageManager.ShowPage(string.Format("{0}/FAManage/Report/AssReport/DepartmentReport/AtypeDepartmentBalance.gaml", "IndustryTrade"), form.PageParams);
            };
        }
    }

    /// <summary>
    /// Opens DepartmentThreeColBalanceQuery, then DepartmentThreeColBalance with the query's
    /// parameters.
    /// </summary>
    public class DepartmentThreeColBalanceMenu : IMenu
    {
        public void LoadMenu(MenuParameters parameters)
        {
            Form form = PageManager.ShowModal(string.Format("{0}/FAManage/Report/AssReport/DepartmentReport/DepartmentThreeColBalanceQuery.gaml", "IndustryTrade"));

            form.Ok += delegate(object sender, System.ComponentModel.CancelEventArgs e)
            {
                PageManager.ShowPage(string.Format("{0}/FAManage/Report/AssReport/DepartmentReport/DepartmentThreeColBalance.gaml", "IndustryTrade"), form.PageParams);
            };
        }
    }

    /// <summary>
    /// Opens DepartmentMutilColBalanceQuery, then DepartmentMutilColBalance; renaming either .gaml
    /// file requires changing the string here.
    /// </summary>
    public class DepartmentMutilColBalanceMenu : IMenu
    {
        public void LoadMenu(MenuParameters parameters)
        {
            Form form = PageManager.ShowModal(string.Format("{0}/FAManage/Report/AssReport/DepartmentReport/DepartmentMutilColBalanceQuery.gaml", "IndustryTrade"));

            form.Ok += delegate(object sender, System.ComponentModel.CancelEventArgs e)
            {
                // The handler does not touch e.Cancel, so Ok goes ahead as normal.
                PageManager.ShowPage(string.Format("{0}/FAManage/Report/AssReport/DepartmentReport/DepartmentMutilColBalance.gaml", "IndustryTrade"), form.PageParams);
            };
        }
    }

}
