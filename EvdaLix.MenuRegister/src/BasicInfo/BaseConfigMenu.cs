/*
 * Opens the base configuration page as a modal dialog at
 * IndustryTrade/BasicInfo/BusinessManage/baseconfig.gaml.
 */
using ClientCommonLibrary.Common;
using CommonClient.Common;
using Galbenia.Windows.Controls;

namespace EvdaLix.MenuRegister.BasicInfo
{
    public class BaseConfigMenu : IMenu
    {
        public void LoadMenu(MenuParameters parameters)
        {
            PageManager.ShowModal(string.Format("{0}/BasicInfo/BusinessManage/baseconfig.gaml", "IndustryTrade"));
        }
    }
}
