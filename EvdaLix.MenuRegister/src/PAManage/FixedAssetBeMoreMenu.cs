/*
 * Adds a fixed asset once the opening period is closed. It checks CheckIniOver() first, then opens
 * the asset-add form modally. When that form raises Ok or Cancel, it shows the begin-time and
 * additions page with the same parameter map.
 */
using ClientCommonLibrary.Common;
using CommonClient.Common;
using Carpa.Collections;
using Galbenia.Windows.Controls;
using Galbenia.Windows.Common;

namespace EvdaLix.MenuRegister.PAManage
{
    public class FixedAssetBeMoreMenu : MenuCheckAction, IMenu
    {
        public void LoadMenu(MenuParameters parameters)
        {
            // Guards on CheckIniOver(); the message says the feature needs the opening period
            // closed first.
            Galbenia.Windows.Common.UIUtils.CheckError(!this.CheckIniOver(), "期初结账后才能使用此功能。");
            Galbenia.Windows.Controls.Form child;
            var baseParams = new HashObject();
            baseParams["ReadOnly"] = false;
            baseParams["IpubCode"] = 0;
            baseParams["powerdetail"] = parameters.LoadParams.powerDetailStr;
            baseParams["title"] = "固定资产详细资料";
            baseParams["ib_Initial"] =false;
            baseParams["is_Mode"] = "A";
            baseParams["name"] = "ZCZJ";
            child = PageManager.ShowModal(string.Format("{0}/PAManage/BusinessManage/FixAssetAdd.gaml", MenuFunc.VersionFolder), baseParams);
            // Ok and Cancel both open the same follow-up page with baseParams, so the page appears
            // however the form closes; both handlers are attached to the form that ShowModal
            // returned.
            child.Ok += (sd, ed) =>
                {
                    PageManager.ShowPage(string.Format("{0}/PAManage/BusinessManage/FixedAssetBeginTimeAndBeMore.gaml", MenuFunc.VersionFolder), baseParams);
                };
            child.Cancel += (sd, ed) =>
                {
                    PageManager.ShowPage(string.Format("{0}/PAManage/BusinessManage/FixedAssetBeginTimeAndBeMore.gaml", MenuFunc.VersionFolder), baseParams);
                };
        }
    }
}
