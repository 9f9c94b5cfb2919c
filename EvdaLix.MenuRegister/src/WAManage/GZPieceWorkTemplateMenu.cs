/*
 * Shows the piece-rate wage template page from the Setting folder with PageManager.ShowPage and
 * ignores the menu parameters.
 */
using ClientCommonLibrary.Common;
using Galbenia.Windows.Controls;

namespace EvdaLix.MenuRegister.WAManage
{
    /// <summary>
    /// 计件工资模板
    /// </summary>
    public class GZPieceWorkTemplateMenu : IMenu
    {
        public void LoadMenu(MenuParameters parameters)
        {
            PageManager.ShowPage(string.Format("{0}/WAManage/BusinessManage/Setting/GZPieceWorkTemplate.gaml", SysDef.appFilePath));
        }
    }
}
