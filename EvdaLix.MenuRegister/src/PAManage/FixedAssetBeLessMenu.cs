/*
 * Opens the fixed asset reduction page after a modal FixAssetDelete dialog. It first checks
 * through the inherited CheckIniOver that the opening period is closed. The dialog gets a preset
 * parameter object, and both its Ok and Cancel events open FixedAssetBeLess.gaml with that same
 * object.
 */
using System.ComponentModel;
using System.Windows;
using System.Windows.Controls;
using Carpa.Collections;
using Galbenia.Windows.Common;
using Galbenia.Windows.Controls;
using ClientCommonLibrary.Common;
using CommonClient.Common;

namespace EvdaLix.MenuRegister.PAManage
{
    /// <summary>
    /// Deriving from MenuCheckAction lets LoadMenu call CheckIniOver directly instead of creating
    /// an instance.
    /// </summary>
    public class FixedAssetBeLessMenu : MenuCheckAction, IMenu
    {
        public void LoadMenu(MenuParameters parameters)
        {
            Form init1;
            UIUtils.CheckError(!CheckIniOver(), "期初结账后才能使用此功能。");
            IHashObject baseParams = new HashObject();
            // Presets for the dialog: ib_Initial false, is_Mode "D", ReadOnly false and IpubCode
            // 0.
            baseParams["ib_Initial"] = false;
            baseParams["is_Mode"] = "D";
            baseParams["ReadOnly"] = false;
            baseParams["IpubCode"] = 0;
            init1 = PageManager.ShowModal(string.Format("{0}/PAManage/BusinessManage/FixAssetDelete.gaml", "IndustryTrade"), baseParams);
            // The page receives baseParams, not init1.PageParams.
            init1.Ok += (sd, ed) =>
                            {
                                PageManager.ShowPage(string.Format("{0}/PAManage/BusinessManage/FixedAssetBeLess.gaml", "IndustryTrade"), baseParams);
                            };
            // The same page also opens on Cancel, so the reduction page opens whether the dialog
            // ends with Ok or Cancel.
            init1.Cancel += (sd, ed) =>
                                {
                                    PageManager.ShowPage(string.Format("{0}/PAManage/BusinessManage/FixedAssetBeLess.gaml", "IndustryTrade"), baseParams);
                                };
        }
    }
}
