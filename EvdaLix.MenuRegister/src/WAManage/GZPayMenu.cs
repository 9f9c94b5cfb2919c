/*
 * Opens the wage payment page modally with PageManager.ShowModal and does not use the menu's
 * parameters.
 */
using ClientCommonLibrary.Common;
using Galbenia.Windows.Controls;

namespace EvdaLix.MenuRegister.WAManage
{
    /// <summary>
    /// 工资发放菜单
    /// </summary>
    public class GZPayMenu : IMenu
    {
        public void LoadMenu(MenuParameters parameters)
        {
            PageManager.ShowModal(string.Format("{0}/WAManage/BusinessManage/Pay/GZPay.gaml", SysDef.appFilePath));
        }
    }
}
