/*
 * Opens the voucher entry dialog modally, but only when AccountGridCommon reports that its ActiveX
 * component is installed.
 */
using System.Windows;
using System.Windows.Controls;
using Carpa.Collections;
using Galbenia.Windows.Controls;
using ClientCommonLibrary.Common;
using CommonClient.Common;
using Galbenia.Windows.Common;

namespace EvdaLix.MenuRegister.FAManage
{
    public class VoucherMenu : IMenu
    {
        public void LoadMenu(MenuParameters parameters)
        {
            // When the check reports false, the method returns and no page opens.
            if (!AccountGridCommon.CheckAccountGridInfoActiveXInstall()) return;
            PageManager.ShowModal(string.Format("{0}/FAManage/BusinessManage/Voucher.gaml", "IndustryTrade"));
        }
    }
}
