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
    /// 期初单据查找
    /// </summary>
    public class IniBillsSearchMenu : IMenu
    {
        #region IMenu 成员

        /// <summary>
        /// Opens the opening-document search through MenuFunc.LoadDynamicCondReport, passing a
        /// table with the permission string and IsShowRed set to "Y".
        /// </summary>
        public void LoadMenu(MenuParameters parameters)
        {
            var param = new HashObject();
            param["powerdetail"] = parameters.LoadParams.powerDetailStr;
            param["IsShowRed"] = "Y";
            // The caption passed is 期初单据查询, which differs from the wording in the class summary;
            // the string here is the one that is used.
            MenuFunc.LoadDynamicCondReport("期初单据查询", true, "IndustryTrade/ReportManage/Report/IniBillsSerach.gaml", param, parameters.LoadParams);
        }

        #endregion
    }
}
