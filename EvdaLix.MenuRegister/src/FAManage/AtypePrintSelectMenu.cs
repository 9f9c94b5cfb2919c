/*
 * Opens the AtypePrintSelect page modally with a fresh HashObject of page parameters instead of
 * the menu's own parameters.
 */
using Galbenia.Windows.Controls;
using Galbenia.Windows.Common;
using ClientCommonLibrary.Common;
using Carpa.Collections;

namespace EvdaLix.MenuRegister.FAManage
{
    public class AtypePrintSelectMenu : IMenu
    {
        #region AtypePrintSelect
        //这里是一些简单窗口的菜单
        #endregion


        public void LoadMenu(MenuParameters parameters)
        {
            IHashObject pageParams = new HashObject();

            // cMode is the only key set; the page receives "C" for it on every call.
            pageParams["cMode"] = "C";

            PageManager.ShowModal(string.Format("{0}/FAManage/BusinessManage/AtypePrintSelect.gaml", "IndustryTrade"), pageParams);
        }
    }
}
