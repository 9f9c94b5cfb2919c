/*
 * Opens the fixed-asset begin-time page for initial data with ib_Initial true and name CSSJ.
 * FixedAssetBeMoreMenu opens the same page with ib_Initial false and name ZCZJ, and both use
 * is_Mode A.
 */
using ClientCommonLibrary.Common;
using CommonClient.Common;
using Carpa.Collections;
using Galbenia.Windows.Controls;

namespace EvdaLix.MenuRegister.PAManage
{
    public class FixedAssetBeginMenu : MenuCheckAction, IMenu
    {
        public void LoadMenu(MenuParameters parameters)
        {
            var paraMap = new HashObject();
            paraMap["powerdetail"] = parameters.LoadParams.powerDetailStr;
            paraMap["ib_Initial"] = true;
            paraMap["is_Mode"] = "A";
            paraMap["name"] = "CSSJ";
            PageManager.ShowPage(string.Format("{0}/PAManage/BusinessManage/FixedAssetBeginTimeAndBeMore.gaml", MenuFunc.VersionFolder), paraMap);
        }
    }
}
