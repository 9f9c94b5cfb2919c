using ClientCommonLibrary.Common;
using CommonClient.Common;
using Carpa.Collections;

namespace EvdaLix.MenuRegister.ReportManage
{
    /// <summary>
    /// 部门往来账
    /// </summary>
    public class DtypeWaterAccountMenu : IMenu
    {
        #region IMenu 成员

        /// <summary>
        /// Opens the department running account through MenuFunc.LoadMenuMul, with a condition from
        /// a new ReportQueryCondition and a table holding the permission string and mode.
        /// </summary>
        public void LoadMenu(MenuParameters parameters)
        {
            var condition = new CommonClient.Common.ReportQueryCondition(new TBasicParams());
            var param = new HashObject();
            param["powerdetail"] = parameters.LoadParams.powerDetailStr;
            // "D" is also passed to WaterAccountCondition below; the mode letter and the condition
            // letter stay the same in each of these menus.
            param["cMode"] = "D";
            MenuFunc.LoadMenuMul(condition.WaterAccountCondition("D"), "IndustryTrade/ReportManage/Report/DTypeWaterAcount.gaml", param, parameters.LoadParams, true);
        }

        #endregion
    }
}
