using ClientCommonLibrary.Common;
using CommonClient.Common;
using Carpa.Collections;

namespace EvdaLix.MenuRegister.ReportManage
{
    /// <summary>
    /// 发票领用记录
    /// </summary>
    public class InvoicePtypeMenu : IMenu
    {

        #region IMenu 成员

        /// <summary>
        /// Opens the invoice issue record by passing condition.InvoicePtype() from a new
        /// ReportQueryCondition to MenuFunc.LoadMenu.
        /// </summary>
        public void LoadMenu(MenuParameters parameters)
        {
            var condition = new CommonClient.Common.ReportQueryCondition(new TBasicParams());

            // No parameter table is passed, so no powerdetail value is added by this menu.
            MenuFunc.LoadMenu(condition.InvoicePtype(), "IndustryTrade/ReportManage/Report/InvoicePtype.gaml", parameters.LoadParams);
        }
        #endregion

    }
}
