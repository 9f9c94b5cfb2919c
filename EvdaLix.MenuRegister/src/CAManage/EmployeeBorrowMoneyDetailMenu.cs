/*
 * Sets LMode to 1 on a new TBasicParams and builds a ReportQueryCondition from it. It then opens
 * EmployeeBorrowMoneyDetail.gaml with the EBorrowMeney condition and the caller's load parameters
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
    public class EmployeeBorrowMoneyDetailMenu : IMenu
    {
        #region IMenu 成员

        public void LoadMenu(MenuParameters parameters)
        {
            TBasicParams tpb = new TBasicParams();
            // LMode is set before tpb goes to the constructor. EmployeeBorrowMoneyGatherMenu sets
            // the same value and builds the same condition; only the page path differs.
            tpb.LMode = 1;
            ReportQueryCondition qc = new ReportQueryCondition(tpb);

            MenuFunc.LoadMenu(qc.EBorrowMeney(),
                                        string.Format("{0}/CAManage/Report/EmployeeBorrowMoneyDetail.gaml", DownPath.IndustryTrade),
                                           parameters.LoadParams, false);
        }
        #endregion
    }

}
