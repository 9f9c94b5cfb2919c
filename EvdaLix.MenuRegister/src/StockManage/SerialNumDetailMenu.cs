/*
 * Builds a ReportQueryCondition from default TBasicParams and takes SerialNumDetailCondition. It
 * then opens SerialNumDetail.gaml through MenuFunc.LoadMenu with the caller's load parameters.
 */
using ClientCommonLibrary.Common;
using Galbenia.Windows.Controls;
using Carpa.Collections;
using CommonClient.Common;

namespace EvdaLix.MenuRegister.StockManage
{
    /// <summary>
    /// 序列号明细表
    /// </summary>
    public class SerialNumDetailMenu : IMenu
    {
        #region IMenu 成员

        public void LoadMenu(MenuParameters parameters)
        {
            TBasicParams tpb = new TBasicParams();
            ReportQueryCondition qc = new ReportQueryCondition(tpb);
            // The call passes no extra hash and no mode letter, only the condition, the page path,
            // LoadParams and false.
            MenuFunc.LoadMenu(qc.SerialNumDetailCondition(),
                                        string.Format("{0}/StockManage/Report/SerialNumDetail.gaml", DownPath.IndustryTrade),
                                           parameters.LoadParams, false);
        }
        #endregion
    }
}
