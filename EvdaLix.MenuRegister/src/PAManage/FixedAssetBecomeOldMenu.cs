/*
 * Builds the fixed asset aging list after checking that the opening period is closed. It passes
 * MenuFunc.LoadMenuMul the FixedAssetBecomeOld condition, the list page, a parameter object
 * carrying the caller's power detail string, the caller's LoadParams and false.
 */
using System.Windows;
using System.Windows.Controls;
using Galbenia.Windows.Common;
using Galbenia.Windows.Controls;
using ClientCommonLibrary.Common;
using CommonClient.Common;
using Carpa.Collections;

namespace EvdaLix.MenuRegister.PAManage
{
    public class FixedAssetBecomeOldMenu : MenuCheckAction, IMenu
    {
        public void LoadMenu(MenuParameters parameters)
        {
            // CheckIniOver is inherited from MenuCheckAction, and the negation makes the condition
            // true while the opening period is open.
            UIUtils.CheckError(!CheckIniOver(), "期初结账后才能使用此功能。");
            IHashObject baseParams = new HashObject();
            // Copies the caller's power detail string under "powerdetail" for the page.
            baseParams["powerdetail"] = parameters.LoadParams.powerDetailStr;

            TBasicParams Params = new TBasicParams();

            ReportQueryCondition ReportQuery = new ReportQueryCondition(Params);
            MenuFunc.LoadMenuMul(ReportQuery.FixedAssetBecomeOld(), string.Format("{0}/PAManage/Report/FixedAssetBecomeOldList.gaml", "IndustryTrade"), baseParams, parameters.LoadParams, false);
        }
    }
}
