/*
 * Builds a ReportQueryCondition from default TBasicParams and takes SerialNumRoamCondition. It
 * opens SerialNumRoam.gaml through MenuFunc.LoadMenuMul with an extra hash holding String01 and
 * the caller's load parameters.
 */
using ClientCommonLibrary.Common;
using Galbenia.Windows.Controls;
using Carpa.Collections;
using CommonClient.Common;

namespace EvdaLix.MenuRegister.StockManage
{
    /// <summary>
    /// 序列号流水总账
    /// </summary>
    public class SerialNumRoamMenu : IMenu
    {
        #region IMenu 成员

        public void LoadMenu(MenuParameters parameters)
        {
            TBasicParams tpb = new TBasicParams();
            ReportQueryCondition qc = new ReportQueryCondition(tpb);
            IHashObject param = new HashObject();
            // String01 is stored as the string "0", not as an integer, so readers of this key
            // receive a string.
            param["String01"] = "0";
            // LoadMenuMul is used instead of LoadMenu because this menu has an extra hash to pass
            // ahead of LoadParams.
            MenuFunc.LoadMenuMul(qc.SerialNumRoamCondition(),
                                        string.Format("{0}/StockManage/Report/SerialNumRoam.gaml", DownPath.IndustryTrade),
                                           param, parameters.LoadParams, false);
        }

        #endregion
    }
}
