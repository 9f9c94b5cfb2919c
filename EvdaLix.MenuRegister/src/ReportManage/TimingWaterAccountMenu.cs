using ClientCommonLibrary.Common;
using CommonClient.Common;
using Carpa.Collections;

namespace EvdaLix.MenuRegister.ReportManage
{
    /// <summary>
    ///  往来业务明细账
    /// </summary>
    public class TimingWaterAccountMenu : IMenu
    {
        #region IMenu 成员

        /// <summary>
        /// Opens the business running-account detail through MenuFunc.LoadMenuMul. Its condition
        /// comes from TimingWaterAccount() rather than WaterAccountCondition, and it sets no cMode
        /// key.
        /// </summary>
        public void LoadMenu(MenuParameters parameters)
        {
            var condition = new CommonClient.Common.ReportQueryCondition(new TBasicParams());
            var param = new HashObject();
            param["powerdetail"] = parameters.LoadParams.powerDetailStr;
            param["IsShowRed"] = "Y";
            // VchType is put in the table as an empty string rather than left out, so the key is
            // present on every call.
            param["VchType"] = "";

            // The last argument is false, whereas the other running-account menus pass true.
            MenuFunc.LoadMenuMul(condition.TimingWaterAccount(), "IndustryTrade/ReportManage/Report/TimingWaterAccount.gaml", param, parameters.LoadParams, false);
        }

        #endregion
    }
}
