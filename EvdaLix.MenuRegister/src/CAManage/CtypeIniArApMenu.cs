/*
 * Opens IniArAp.gaml directly, with no query step, passing cMode "C" and the caller's powerdetail
 * string.
 */
using ClientCommonLibrary.Common;
using Galbenia.Windows.Controls;
using Carpa.Collections;

namespace EvdaLix.MenuRegister.CAManage
{
    /// <summary>
    ///  C:应收往来期初余额录入
    /// </summary>
    public class CtypeIniArApMenu : IMenu
    {
        #region IMenu 成员
        
        public void LoadMenu(MenuParameters parameters)
        {
            IHashObject param = new HashObject();
            param["powerdetail"] = parameters.LoadParams.powerDetailStr;
            // StypeIniArApMenu opens this same page and differs only in setting cMode to "S".
            param["cMode"] = "C";
            PageManager.ShowPage(string.Format("{0}/CAManage/IniData/IniArAp.gaml", DownPath.IndustryTrade), param);

        } 
        #endregion
    }
}
