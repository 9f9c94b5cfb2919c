/*
 * Opens FixedAssetBaseOption.gaml modally through PageManager.ShowModal with cMode LB, the
 * caller's power detail string and ShowButton true; the up-down and use-state menus open the same
 * page in other modes.
 */
using ClientCommonLibrary.Common;
using CommonClient.Common;
using Carpa.Collections;
using Galbenia.Windows.Controls;
using Galbenia.Windows.Common;

namespace EvdaLix.MenuRegister.PAManage
{
    public class FixedAssetBaseOptionMenu : MenuCheckAction, IMenu
    {
        public void LoadMenu(MenuParameters parameters)
        {
            var paraMap = new HashObject();
            paraMap["cMode"] = "LB";
            paraMap["powerdetail"] = parameters.LoadParams.powerDetailStr;
            paraMap["ShowButton"] = true;
            PageManager.ShowModal(string.Format("{0}/PAManage/BusinessManage/FixedAssetBaseOption.gaml", MenuFunc.VersionFolder), paraMap);

        }
    }
}
