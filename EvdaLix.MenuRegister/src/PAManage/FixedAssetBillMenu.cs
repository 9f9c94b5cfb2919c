/*
 * Loads the fixed asset bill report through MenuFunc.LoadMenuMul. It uses the FixedAssetBill
 * condition from a TBasicParams whose SelectIndex1 is -1, plus the caller's power detail string,
 * LoadParams and false. No CheckIniOver call comes first.
 */
using System.Windows;
using System.Windows.Controls;
using Carpa.Collections;
using Galbenia.Windows.Controls;
using ClientCommonLibrary.Common;
using CommonClient.Common;

namespace EvdaLix.MenuRegister.PAManage
{
    public class FixedAssetBillMenu : MenuCheckAction, IMenu
    {
        public void LoadMenu(MenuParameters parameters)
        {
            IHashObject baseParams = new HashObject();
            // The report gets the caller's power detail string under the "powerdetail" key.
            baseParams["powerdetail"] = parameters.LoadParams.powerDetailStr;

            TBasicParams Params = new TBasicParams();
            // Set to -1 before the condition is built; the other TBasicParams here keep their
            // default.
            Params.SelectIndex1 = -1;

            ReportQueryCondition ReportQuery = new ReportQueryCondition(Params);
            MenuFunc.LoadMenuMul(ReportQuery.FixedAssetBill(), string.Format("{0}/PAManage/Report/FixedAssetBill.gaml", "IndustryTrade"), baseParams, parameters.LoadParams, false);
        }
    }
}
