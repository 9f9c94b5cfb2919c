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
    /// 草稿查询
    /// </summary>
    public class DraftQueryMenu : IMenu
    {
        #region IMenu 成员

        /// <summary>
        /// Opens the draft query through MenuFunc.LoadDynamicCondReport with a null parameter
        /// table. It implements IMenu directly, so no setup checks run.
        /// </summary>
        public void LoadMenu(MenuParameters parameters)
        {
            // Because the table is null, powerdetail is not supplied by this menu, unlike the
            // queries that build a HashObject.
            MenuFunc.LoadDynamicCondReport("草稿查询", true, "IndustryTrade/ReportManage/Report/DraftQuery.gaml", null, parameters.LoadParams);
        }

        #endregion
    }
}
