using ClientCommonLibrary.Common;
using CommonClient.Common;
using Carpa.Collections;
using Galbenia.Windows.Controls;
using System.Windows;
using System.Windows.Controls;
using Galbenia.Windows.Common;
using Carpa;
namespace EvdaLix.MenuRegister.ReportManage
{
    /// <summary>
    /// 单据查找
    /// </summary>
    public class QryDraftDlyMenu : IMenu
    {
        #region IMenu 成员

        /// <summary>
        /// Opens the document search through MenuFunc.LoadDynamicCondReport with a new table
        /// holding the permission string and IsShowRed set to "Y". These are the same two keys
        /// IniBillsSearchMenu sets.
        /// </summary>
        public void LoadMenu(MenuParameters parameters)
        {
            var param = new HashObject();
            param["powerdetail"] = parameters.LoadParams.powerDetailStr;
            param["IsShowRed"] = "Y";
            // Only the caption and page path differ from IniBillsSearchMenu's call; the flag and
            // argument order are the same.
            MenuFunc.LoadDynamicCondReport("单据查找", true, "IndustryTrade/ReportManage/Report/QryDraftDly.gaml", param, parameters.LoadParams);
        }

        #endregion
    }
}
