/*
 * Opens the basic-data import page,
 * IndustryTrade/SysMaintainManage/BusinessManage/ImportBaseInfo.gaml, as a normal page with no
 * arguments, and ignores the menu parameters.
 */
using ClientCommonLibrary.Common;
using CommonClient.Common;
using Galbenia.Windows.Controls;
using Galbenia.Windows.Common;

namespace EvdaLix.MenuRegister.BasicInfo
{
    /// <summary>
    /// 基础资料引入
    /// </summary>
    public class ImportBaseInfoMenu : IMenu
    {
        public void LoadMenu(MenuParameters parameters)
        {
            PageManager.ShowPage(string.Format("{0}/SysMaintainManage/BusinessManage/ImportBaseInfo.gaml", "IndustryTrade"));
        }
    }
}
