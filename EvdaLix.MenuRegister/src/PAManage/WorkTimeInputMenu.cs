/*
 * Opens the work time input dialog modally after two CheckError calls. The first uses the negated
 * inherited CheckIniOver with a message that work time cannot be entered before the opening period
 * is closed. The second uses HaveFixedAssetInputWorkTime with a message that this period has no
 * fixed assets for work time entry.
 */
using System.Windows;
using System.Windows.Controls;
using Galbenia.Windows.Common;
using Galbenia.Windows.Controls;
using ClientCommonLibrary.Common;
using CommonClient.Common;
using CommonServer.Common.Proxy;

namespace EvdaLix.MenuRegister.PAManage
{
    public class WorkTimeInputMenu : MenuCheckAction, IMenu
    {
        public void LoadMenu(MenuParameters parameters)
        {
            MenuCheckServiceProxy menuServiceProxy = new MenuCheckServiceProxy();
            // The condition is true while the opening period is open, which blocks work time entry
            // at that point.
            UIUtils.CheckError(!CheckIniOver(), "期初未结账，不能录入工作量。");
            UIUtils.CheckError(HaveFixedAssetInputWorkTime(), "本期没有可供录入工作量的固定资产清单。");
            PageManager.ShowModal(string.Format("{0}/PAManage/BusinessManage/WorkTimeInput.gaml", "IndustryTrade"));
        }

    }
}
