/*
 * Shows the salary item page modally from the Setting folder, using ShowModal where the tax and
 * template pages use ShowPage.
 */
using ClientCommonLibrary.Common;
using Galbenia.Windows.Controls;

namespace EvdaLix.MenuRegister.WAManage
{
    /// <summary>
    /// 工资项目菜单
    /// </summary>
    public class GZSalaryItemMenu : IMenu
    {
        public void LoadMenu(MenuParameters parameters)
        {
            PageManager.ShowModal(string.Format("{0}/WAManage/BusinessManage/Setting/GZSalaryItem.gaml", SysDef.appFilePath));
        }
    }
}
