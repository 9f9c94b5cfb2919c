/*
 * Four Mtype balance report menus that work alike: ShowModal opens a Query dialog, and an Ok
 * handler on the form it returns opens the matching report page, passing form.PageParams. No class
 * keeps fields or reads its MenuParameters, and each call creates its own form and subscription.
 * All paths resolve under IndustryTrade/FAManage/Report/AssReport/MtypeReport.
 */
using Galbenia.Windows.Controls;
using Galbenia.Windows.Common;
using ClientCommonLibrary.Common;
using CommonClient.Common;

namespace EvdaLix.MenuRegister.FAManage
{
    /// <summary>
    /// Opens MtypeAtypeBalanceQuery, then MtypeAtypeBalance when Ok fires.
    /// </summary>
    public class MtypeAtypeBalanceMenu : IMenu
    {
        #region
        //这里是一些简单窗口的菜单
        #endregion


        public void LoadMenu(MenuParameters parameters)
        {
            Form form = PageManager.ShowModal(string.Format("{0}/FAManage/Report/AssReport/MtypeReport/MtypeAtypeBalanceQuery.gaml", "IndustryTrade"));

            form.Ok += delegate(object sender, System.ComponentModel.CancelEventArgs e)
            {
                // PageParams is taken at Ok time, so the report sees the dialog's final parameter
                // values.
                PageManager.ShowPage(string.Format("{0}/FAManage/Report/AssReport/MtypeReport/MtypeAtypeBalance.gaml", "IndustryTrade"), form.PageParams);
            };
        }
    }

    /// <summary>
    /// Reverse ordering of the names: AtypeMtypeBalanceQuery leads to AtypeMtypeBalance.
    /// </summary>
    public class AtypeMtypeBalanceMenu : IMenu
    {
        public void LoadMenu(MenuParameters parameters)
        {
            Form form = PageManager.ShowModal(string.Format("{0}/FAManage/Report/AssReport/MtypeReport/AtypeMtypeBalanceQuery.gaml", "IndustryTrade"));

            form.Ok += delegate(object sender, System.ComponentModel.CancelEventArgs e)
            {
                PageManager.ShowPage(string.Format("{0}/FAManage/Report/AssReport/MtypeReport/AtypeMtypeBalance.gaml", "IndustryTrade"), form.PageParams);
            };
        }
    }

    /// <summary>
    /// Opens MtypeThreeColBalanceQuery, then MtypeThreeColBalance.
    /// </summary>
    public class MtypeThreeColBalanceMenu : IMenu
    {
        public void LoadMenu(MenuParameters parameters)
        {
            Form form = PageManager.ShowModal(string.Format("{0}/FAManage/Report/AssReport/MtypeReport/MtypeThreeColBalanceQuery.gaml", "IndustryTrade"));

            form.Ok += delegate(object sender, System.ComponentModel.CancelEventArgs e)
            {
                PageManager.ShowPage(string.Format("{0}/FAManage/Report/AssReport/MtypeReport/MtypeThreeColBalance.gaml", "IndustryTrade"), form.PageParams);
            };
        }
    }

    /// <summary>
    /// Opens MtypeMutilColBalanceQuery, then MtypeMutilColBalance; the strings must match the file
    /// names exactly.
    /// </summary>
    public class MtypeMutilColBalanceMenu : IMenu
    {
        public void LoadMenu(MenuParameters parameters)
        {
            Form form = PageManager.ShowModal(string.Format("{0}/FAManage/Report/AssReport/MtypeReport/MtypeMutilColBalanceQuery.gaml", "IndustryTrade"));

            // The handler leaves e.Cancel unset, so the report opening does not stop Ok.
            form.Ok += delegate(object sender, System.ComponentModel.CancelEventArgs e)
            {
                PageManager.ShowPage(string.Format("{0}/FAManage/Report/AssReport/MtypeReport/MtypeMutilColBalance.gaml", "IndustryTrade"), form.PageParams);
            };
        }
    }

}
