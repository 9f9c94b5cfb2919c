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
    /// 开票查询
    /// </summary>
    public class BillQueryMenu : IMenu
    {
        #region IMenu 成员

        /// <summary>
        /// Opens the invoicing query by passing its caption and page to
        /// MenuFunc.LoadDynamicCondReport. The class implements IMenu without MenuCheckAction, so
        /// nothing is checked beforehand.
        /// </summary>
        public void LoadMenu(MenuParameters parameters)
        {
            // The parameter table is null here, so unlike BillCircsQueryMenu no powerdetail key is
            // added by this menu.
            MenuFunc.LoadDynamicCondReport("开票查询", true, "IndustryTrade/ReportManage/Report/BillQuery.gaml", null,parameters.LoadParams);
        }

        #endregion
    }
}
