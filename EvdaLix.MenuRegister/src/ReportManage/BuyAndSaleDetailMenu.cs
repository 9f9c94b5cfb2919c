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
    /// 业务明细查询
    /// </summary>
    public class BuyAndSaleDetailMenu : IMenu
    {
        #region IMenu 成员

        /// <summary>
        /// Opens the business detail query through MenuFunc.LoadDynamicCondReport with no parameter
        /// table, so powerdetail is not added here.
        /// </summary>
        public void LoadMenu(MenuParameters parameters)
        {
            // Unlike the other report menus here, this call passes a sixth argument, true, after
            // parameters.LoadParams.
            MenuFunc.LoadDynamicCondReport("业务明细查询", true, "IndustryTrade/ReportManage/Report/BuyAndSaleDetail.gaml", null, parameters.LoadParams, true);
        }

        #endregion
    }
}
