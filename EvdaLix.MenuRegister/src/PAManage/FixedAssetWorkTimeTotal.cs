/*
 * Loads the fixed asset work time total through MenuFunc.LoadMenuMul. It passes the
 * FixedWorkTimeTotal condition from a default TBasicParams, a BusinessManage page path, the
 * caller's power detail string under "powerdetail", LoadParams and false.
 */
using System.Windows;
using System.Windows.Controls;
using Carpa.Collections;
using Galbenia.Windows.Controls;
using ClientCommonLibrary.Common;
using CommonClient.Common;

namespace EvdaLix.MenuRegister.PAManage
{
    /// <summary>
    /// Implements IMenu alone, not MenuCheckAction, and runs no opening-period check before
    /// loading.
    /// </summary>
    public class FixedAssetWorkTimeTotal : IMenu
    {
        public void LoadMenu(MenuParameters parameters)
        {
            IHashObject baseParams = new HashObject();
            // Passes the caller's power detail string under "powerdetail".
            baseParams["powerdetail"] = parameters.LoadParams.powerDetailStr;

            TBasicParams Params = new TBasicParams();

            ReportQueryCondition ReportQuery = new ReportQueryCondition(Params);
            MenuFunc.LoadMenuMul(ReportQuery.FixedWorkTimeTotal(), string.Format("{0}/PAManage/BusinessManage/FixedAssetWorkTimeTotal.gaml", "IndustryTrade"), baseParams, parameters.LoadParams, false);
        }
    }
}
