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
    /// 单据类型汇总表
    /// </summary>
    public class GatherBillTypeMenu : IMenu
    {
        #region IMenu 成员

        /// <summary>
        /// Opens the document-type summary by handing only the page path and load parameters to
        /// MenuFunc.LoadBillType. No parameter table or condition object is built, and no setup
        /// checks run.
        /// </summary>
        public void LoadMenu(MenuParameters parameters)
        {
            MenuFunc.LoadBillType("IndustryTrade/ReportManage/Report/GatherBillType.gaml", parameters.LoadParams);
        }

        #endregion
    }
}
