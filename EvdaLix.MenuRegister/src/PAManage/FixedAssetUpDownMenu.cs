/*
 * Opens FixedAssetBaseOption.gaml modally in cMode ZJFS with ShowButton true and the power detail
 * string; of the callers shown, it is the only one that also sets guolv, to qb.
 */
using ClientCommonLibrary.Common;
using CommonClient.Common;
using Carpa.Collections;
using Galbenia.Windows.Controls;
using Galbenia.Windows.Common;

namespace EvdaLix.MenuRegister.PAManage
{
    public class FixedAssetUpDownMenu : MenuCheckAction, IMenu
    {
        public void LoadMenu(MenuParameters parameters)
        {
            var paraMap = new HashObject();
            paraMap["cMode"] = "ZJFS";
            paraMap["powerdetail"] = parameters.LoadParams.powerDetailStr;
            paraMap["ShowButton"] = true;
            paraMap["guolv"] = "qb";
            PageManager.ShowModal(string.Format("{0}/PAManage/BusinessManage/FixedAssetBaseOption.gaml", MenuFunc.VersionFolder), paraMap); 


        }
    }
}
