/*
 * Holds two menu classes, each of which builds a ReportQueryCondition from default TBasicParams
 * and opens a stock serial-number report through MenuFunc.LoadMenu with the caller's load
 * parameters. They differ only in the condition method called and the report page, and neither
 * sets a TBasicParams field nor passes an extra hash.
 */
using ClientCommonLibrary.Common;
using Galbenia.Windows.Controls;
using Carpa.Collections;
using CommonClient.Common;

namespace EvdaLix.MenuRegister.StockManage
{
    /// <summary>
    ///库存序列号明细表
    /// </summary>
    public class StockSerialNumDetailMenu : IMenu
    {
        #region IMenu 成员

        public void LoadMenu(MenuParameters parameters)
        {
            TBasicParams tpb = new TBasicParams();
            ReportQueryCondition qc = new ReportQueryCondition(tpb);
            // The condition comes from StockSerialNumDetailCondition and is paired with
            // StockSerialNumDetail.gaml; StockSerialNumRoamMenu below swaps both.
            MenuFunc.LoadMenu(qc.StockSerialNumDetailCondition(),
                                        string.Format("{0}/StockManage/Report/StockSerialNumDetail.gaml", DownPath.IndustryTrade),
                                           parameters.LoadParams, false);
        }
        #endregion
    }
    /// <summary>
    /// 库存序列号账
    /// </summary>
    public class StockSerialNumRoamMenu : IMenu
    {
        #region IMenu 成员

        /// <summary>
        /// Follows the same steps as StockSerialNumDetailMenu.LoadMenu, but uses the roam condition
        /// and page instead.
        /// </summary>
        public void LoadMenu(MenuParameters parameters)
        {
            TBasicParams tpb = new TBasicParams();
           ReportQueryCondition qc = new ReportQueryCondition(tpb);
            // The condition method and page path are changed together, so each report page
            // receives its own condition.
            MenuFunc.LoadMenu(qc.StockSerialNumRoamCondition(),
                                        string.Format("{0}/StockManage/Report/StockSerialNumRoam.gaml", DownPath.IndustryTrade),
                                           parameters.LoadParams, false);
        }
        #endregion
    }
}
