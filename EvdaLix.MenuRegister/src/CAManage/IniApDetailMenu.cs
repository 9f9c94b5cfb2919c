/*
 * Builds the IniArApDetaiCondition for "S" from default TBasicParams. It opens IniApDetail.gaml
 * through MenuFunc.LoadMenuMul, which here receives an extra hash holding powerdetail and cMode as
 * well as the caller's load parameters.
 */
using ClientCommonLibrary.Common;
using Galbenia.Windows.Controls;
using Carpa.Collections;
using CommonClient.Common;


namespace EvdaLix.MenuRegister.CAManage
{
    /// <summary>
    /// S:往来期初明细账
    /// </summary> 
    public class IniApDetailMenu : IMenu
    {
        #region IMenu 成员

        public void LoadMenu(MenuParameters parameters)
        {
            TBasicParams tpb = new TBasicParams();
            ReportQueryCondition qc = new ReportQueryCondition(tpb);
            IHashObject param = new HashObject();
            param["powerdetail"] = parameters.LoadParams.powerDetailStr;
            // cMode and the letter passed to IniArApDetaiCondition are both "S"; IniArDetailMenu
            // sets both to "C".
            param["cMode"] = "S";
            // LoadMenuMul takes the extra hash ahead of LoadParams; the LoadMenu calls elsewhere
            // in this folder take no such hash.
            MenuFunc.LoadMenuMul(qc.IniArApDetaiCondition("S"),
                                        string.Format("{0}/CAManage/IniData/IniApDetail.gaml", DownPath.IndustryTrade),
                                           param, parameters.LoadParams, false);
        }
        #endregion
    }
}
