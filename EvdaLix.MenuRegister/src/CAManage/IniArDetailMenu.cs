/*
 * Builds the IniArApDetaiCondition for "C" from default TBasicParams. It opens IniArDetail.gaml
 * through MenuFunc.LoadMenuMul, passing an extra hash holding powerdetail and cMode along with the
 * caller's load parameters.
 */
using ClientCommonLibrary.Common;
using Galbenia.Windows.Controls;
using Carpa.Collections;
using CommonClient.Common;

namespace EvdaLix.MenuRegister.CAManage
{
    /// <summary>
    /// C:往来期初明细账
    /// </summary> 
    public class IniArDetailMenu : IMenu
    {
        #region IMenu 成员

        public void LoadMenu(MenuParameters parameters)
        {
            TBasicParams tpb = new TBasicParams();
            ReportQueryCondition qc = new ReportQueryCondition(tpb);
            IHashObject param = new HashObject();
            param["powerdetail"] = parameters.LoadParams.powerDetailStr;
            // This cMode and the letter given to IniArApDetaiCondition are set together to "C";
            // IniApDetailMenu uses "S" for both.
            param["cMode"] = "C";
            // The hash goes in ahead of parameters.LoadParams, so powerdetail reaches this page
            // both in the hash and inside LoadParams.
            MenuFunc.LoadMenuMul(qc.IniArApDetaiCondition("C"),
                                        string.Format("{0}/CAManage/IniData/IniArDetail.gaml", DownPath.IndustryTrade),
                                           param, parameters.LoadParams, false);
        }
        #endregion
    }
}
