/*
 * Opens the wage cost allocation setup page with PageManager.ShowPage, passing no query condition,
 * parameters or check.
 */
using ClientCommonLibrary.Common;
using Galbenia.Windows.Controls;

namespace EvdaLix.MenuRegister.WAManage
{
    /// <summary>
    /// 工资费用分配设置菜单
    /// </summary>
    public class GZPayAllotSetupMenu : IMenu
    {
        public void LoadMenu(MenuParameters parameters)
        {
            PageManager.ShowPage(string.Format("{0}/WAManage/BusinessManage/Pay/GZPayAllotSetup.gaml", SysDef.appFilePath));
        }
    }
}
