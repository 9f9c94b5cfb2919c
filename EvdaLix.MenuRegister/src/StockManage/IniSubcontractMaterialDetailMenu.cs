/*
 * Opens IniSubcontractMaterialDetail.gaml directly, with fixed PTypeId and WBTypeId strings and
 * the caller's powerdetail, using fully qualified Carpa and Galbenia names instead of using
 * directives for those namespaces.
 */
using ClientCommonLibrary.Common;
using Galbenia.Windows.Common;

namespace EvdaLix.MenuRegister.StockManage
{
    /// <summary>
    /// Implements IMenu with a single LoadMenu that builds its parameter hash and shows the page,
    /// without any query form or report condition.
    /// </summary>
    public class IniSubcontractMaterialDetailMenu : IMenu
    {
        #region IMenu 成员
        public void LoadMenu(MenuParameters parameters)
        {
            Carpa.Collections.IHashObject param = new Carpa.Collections.HashObject();
            // PTypeId and WBTypeId are set to the same fixed string literal rather than to values
            // taken from parameters.
            param["PTypeId"] = "00000";
            param["WBTypeId"] = "00000";      
            param["powerdetail"] = parameters.LoadParams.powerDetailStr;
            // ShowPage is reached through its full namespace because Galbenia.Windows.Controls is
            // not imported in this file.
            Galbenia.Windows.Controls.PageManager.ShowPage(string.Format("{0}/StockManage/Report/IniSubcontractMaterialDetail.gaml", DownPath.IndustryTrade), param);  
        }
        #endregion
    }
}
