/*
 * Opens IniArAp.gaml directly, with no query step, passing cMode "S" and the caller's powerdetail
 * string.
 */
using ClientCommonLibrary.Common;
using Galbenia.Windows.Controls;
using Carpa.Collections;

namespace EvdaLix.MenuRegister.CAManage
{
    /// <summary>
    /// S:应付往来期初余额录入
    /// </summary>
    public class StypeIniArApMenu : IMenu
    {
        #region IMenu 成员
        public void LoadMenu(MenuParameters parameters)
        {
            IHashObject param = new HashObject();
            param["powerdetail"] = parameters.LoadParams.powerDetailStr;
            // CtypeIniArApMenu opens the same page and differs only in using "C" for this key.
            param["cMode"] = "S";
            PageManager.ShowPage(string.Format("{0}/CAManage/IniData/IniArAp.gaml", DownPath.IndustryTrade), param);

        } 
        #endregion
    }
}
