using ClientCommonLibrary.Common;
using CommonClient.Common;
using Carpa.Collections;

namespace EvdaLix.MenuRegister.ReportManage
{
    /// <summary>
    /// 客户往来账
    /// </summary>
    public class CtypeWaterAccountMenu : IMenu
    {
        #region IMenu 成员
        
        /// <summary>
        /// Opens the customer running account by passing a condition from a fresh
        /// ReportQueryCondition, the page path and a parameter table to MenuFunc.LoadMenuMul.
        /// </summary>
        public void LoadMenu(MenuParameters parameters)
        {
            var condition = new CommonClient.Common.ReportQueryCondition(new TBasicParams());
            HashObject param = new HashObject();
            param["powerdetail"] = parameters.LoadParams.powerDetailStr;
            // "C" is used both here and in WaterAccountCondition below; the two values match in
            // every running-account menu, so change them together.
            param["cMode"] = "C";

            MenuFunc.LoadMenuMul(condition.WaterAccountCondition("C"), "IndustryTrade/ReportManage/Report/CTypeWaterAcount.gaml", param, parameters.LoadParams, true);
        }

        #endregion
    }
}
