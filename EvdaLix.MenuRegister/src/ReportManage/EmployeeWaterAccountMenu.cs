using ClientCommonLibrary.Common;
using CommonClient.Common;
using Carpa.Collections;

namespace EvdaLix.MenuRegister.ReportManage
{
    /// <summary>
    /// 职员往来账
    /// </summary>
    public class EmployeeWaterAccountMenu : IMenu
    {
        #region IMenu 成员

        /// <summary>
        /// Opens the employee running account through MenuFunc.LoadMenuMul, with a condition from a
        /// new ReportQueryCondition and a table carrying the permission string and mode.
        /// </summary>
        public void LoadMenu(MenuParameters parameters)
        {
            var condition = new CommonClient.Common.ReportQueryCondition(new TBasicParams());
            var param = new HashObject();
            param["powerdetail"] = parameters.LoadParams.powerDetailStr;
            // "E" is also passed to WaterAccountCondition below, keeping cMode and the condition
            // on the same letter, as the sibling menus do.
            param["cMode"] = "E";
            MenuFunc.LoadMenuMul(condition.WaterAccountCondition("E"), "IndustryTrade/ReportManage/Report/ETypeWaterAcount.gaml", param, parameters.LoadParams, true);
        }

        #endregion
    }
}
