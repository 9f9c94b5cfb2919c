/*
 * Sets LMode to 1 on a new TBasicParams and builds a ReportQueryCondition from it. It then opens
 * EmployeeBorrowMoneyGather.gaml with the EBorrowMeney condition and the caller's load parameters
 * through MenuFunc.LoadMenu.
 */
using ClientCommonLibrary.Common;
using Galbenia.Windows.Controls;
using Carpa.Collections;
using CommonClient.Common;

namespace EvdaLix.MenuRegister.CAManage
{
    /// <summary>
    /// 个人借款往来余额余额表
    /// </summary>
    public class EmployeeBorrowMoneyGatherMenu : IMenu
    {
        #region IMenu 成员

        public void LoadMenu(MenuParameters parameters)
        {
            TBasicParams tpb = new TBasicParams();
            tpb.LMode = 1;
            ReportQueryCondition qc = new ReportQueryCondition(tpb);
    
            // The condition and flags match EmployeeBorrowMoneyDetailMenu exactly, so changing one
            // of these menus without the other makes the pair diverge.
            MenuFunc.LoadMenu(qc.EBorrowMeney(),
                                        string.Format("{0}/CAManage/Report/EmployeeBorrowMoneyGather.gaml", DownPath.IndustryTrade),
                                           parameters.LoadParams, false);
        }
        #endregion
    }

}
