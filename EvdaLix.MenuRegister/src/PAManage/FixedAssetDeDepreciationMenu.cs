/*
 * Opens the fixed asset depreciation reversal dialog modally, once the inherited CheckIniOver
 * reports that the opening period is closed.
 */
using System.Windows;
using System.Windows.Controls;
using Galbenia.Windows.Common;
using Galbenia.Windows.Controls;
using ClientCommonLibrary.Common;
using CommonClient.Common;

namespace EvdaLix.MenuRegister.PAManage
{
	public class FixedAssetDeDepreciationMenu : MenuCheckAction, IMenu
	{
		public void LoadMenu(MenuParameters parameters)
		{
            // The same closing precondition and message as the other fixed asset menus derived
            // from MenuCheckAction.
            UIUtils.CheckError(!CheckIniOver(), "期初结账后才能使用此功能。");
            PageManager.ShowModal(string.Format("{0}/PAManage/BusinessManage/FixedAssetDeDepreciation.gaml", "IndustryTrade"));
		}
	}
}
