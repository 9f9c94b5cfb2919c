/*
 * Opens FixedAssetBaseOption.gaml modally in cMode SYZK with ShowButton true and the caller's
 * power detail string; the map matches FixedAssetBaseOptionMenu except for the mode.
 */
using ClientCommonLibrary.Common;
using CommonClient.Common;
using Carpa.Collections;
using Galbenia.Windows.Controls;
using Galbenia.Windows.Common;

namespace EvdaLix.MenuRegister.PAManage
{
    public class FixedAssetUseStateMenu : MenuCheckAction, IMenu
    {
        public void LoadMenu(MenuParameters parameters)
        {
            var paraMap = new HashObject();
            paraMap["cMode"] = "SYZK";
            paraMap["powerdetail"] = parameters.LoadParams.powerDetailStr;
            paraMap["ShowButton"] = true;
            PageManager.ShowModal(string.Format("{0}/PAManage/BusinessManage/FixedAssetBaseOption.gaml", MenuFunc.VersionFolder), paraMap);
        }
    }
}
