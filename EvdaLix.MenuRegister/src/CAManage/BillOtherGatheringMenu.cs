/*
 * Opens BillOtherGathering.gaml in add mode with vchtype 93 and the caller's powerdetail string,
 * all in a new parameter hash.
 */
using ClientCommonLibrary.Common;
using Carpa.Collections;
using Galbenia.Windows.Controls;
using ClientCommonLibrary.Bills.Common;

namespace EvdaLix.MenuRegister.CAManage
{
    /// <summary>
    /// 货币资金--其他收款
    /// </summary>
    public class BillOtherGatheringMenu : IMenu
    {
        #region IMenu 成员

        public void LoadMenu(MenuParameters parameters)
        {
            IHashObject param = new HashObject();
            // The same three keys are sent by each bill menu here; this number and the path are
            // what change.
            param["vchtype"] = 93;
            param["BillOpenType"] = TBillOpenType.Add;           
            param["powerdetail"] = parameters.LoadParams.powerDetailStr;
            PageManager.ShowPage(string.Format("{0}/CAManage/Bills/BillOtherGathering.gaml", DownPath.IndustryTrade), param);
        }
        #endregion
    }
}
