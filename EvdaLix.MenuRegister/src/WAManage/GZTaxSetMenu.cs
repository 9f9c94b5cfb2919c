/*
 * Shows the personal income tax settings page with PageManager.ShowPage and leaves the incoming
 * parameters unused.
 */
using ClientCommonLibrary.Common;
using Galbenia.Windows.Controls;

namespace EvdaLix.MenuRegister.WAManage
{
    /// <summary>
    /// 个人所得税菜单
    /// </summary>
    public class GZTaxSetMenu : IMenu
    {
        public void LoadMenu(MenuParameters parameters)
        {
            PageManager.ShowPage(string.Format("{0}/WAManage/BusinessManage/Setting/GZTaxSet.gaml", SysDef.appFilePath));
        }
    }
}
