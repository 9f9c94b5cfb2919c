using ClientCommonLibrary.Common;
using CommonClient.Common;
using Carpa.Collections;

namespace EvdaLix.MenuRegister.ReportManage
{
    /// <summary>
    ///  项目往来账明细账
    /// </summary>
    public class KtypeWaterAccountMenu : IMenu
    {
        #region IMenu 成员

        /// <summary>
        /// Opens this running-account detail through MenuFunc.LoadMenuMul, with a condition from a
        /// fresh ReportQueryCondition and a table holding the permission string and mode.
        /// </summary>
        public void LoadMenu(MenuParameters parameters)
        {
            var condition = new CommonClient.Common.ReportQueryCondition(new TBasicParams());
            var param = new HashObject();
            param["powerdetail"] = parameters.LoadParams.powerDetailStr;
            // "K" is also the argument to WaterAccountCondition below; both values stay on the
            // same letter, as in the other running-account menus.
            param["cMode"] = "K";
            MenuFunc.LoadMenuMul(condition.WaterAccountCondition("K"), "IndustryTrade/ReportManage/Report/KTypeWaterAcount.gaml", param, parameters.LoadParams,true);
        }

        #endregion
    }
}
