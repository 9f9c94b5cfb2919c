using ClientCommonLibrary.Common;
using CommonClient.Common;
using Carpa.Collections;

namespace EvdaLix.MenuRegister.ReportManage
{
    /// <summary>
    /// 供应商往来账
    /// </summary>
    public class BtypeWaterAccountMenu : IMenu
    {
        #region IMenu 成员

        /// <summary>
        /// Opens the vendor running account through MenuFunc.LoadMenuMul, using a condition from a
        /// fresh ReportQueryCondition and a table holding the permission string and mode.
        /// </summary>
        public void LoadMenu(MenuParameters parameters)
        {
            var condition = new CommonClient.Common.ReportQueryCondition(new TBasicParams());
            var param = new HashObject();
            param["powerdetail"] = parameters.LoadParams.powerDetailStr;
            // The same letter "S" goes into cMode and into WaterAccountCondition; the sibling
            // running-account menus use other letters in both places.
            param["cMode"] = "S";
            MenuFunc.LoadMenuMul(condition.WaterAccountCondition("S"), "IndustryTrade/ReportManage/Report/BTypeWaterAcount.gaml", param, parameters.LoadParams, true);
        }

        #endregion
    }
}
