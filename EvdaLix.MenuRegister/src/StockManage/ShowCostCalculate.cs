/*
 * Checks VersionSystem.AccountFormally through UIUtils.CheckError, then builds a hash with empty
 * PTypeId and PFullName and the caller's powerdetail. It shows CostCalculate.gaml modally.
 */
using Galbenia.Windows.Common;
using ClientCommonLibrary.Common;
using Carpa.Collections;
using Galbenia.Windows.Controls;

namespace EvdaLix.MenuRegister.StockManage
{
    public  class ShowCostCalculate : IMenu
    {
        #region IMenu 成员
        public void LoadMenu(MenuParameters parameters)
        {
            // The account check is made before the parameter hash is built or the modal page is
            // requested.
            UIUtils.CheckError(!VersionSystem.AccountFormally, "当前账套为查询账套，不能使用此功能。");
            IHashObject param = new HashObject();
            param["PTypeId"] = "";
            param["PFullName"] = "";
            param["powerdetail"] = parameters.LoadParams.powerDetailStr;
            // The path is built from DownPath.Common, not DownPath.IndustryTrade, and the Form
            // returned by ShowModal is not kept or handled.
            PageManager.ShowModal(string.Format("{0}/CostCalculate/CostCalculate.gaml", DownPath.Common), param);
        }
        #endregion
    }
}
