/*
 * Pairs the loan-bill form with the bill set that the base checker takes, and adds no checks of
 * its own beyond BillBaseChecker. A new form is created for every instance unless the two-argument
 * constructor replaces it.
 */
using ClientCommonLibrary.Bills;
using ClientCommonLibrary.Bills.Common;
using CommonClient.Bills.BillCheck;
using CommonClient.Report;
using IndustryTradeServer.CAManage.Report.Proxy;
using Carpa.Collections;
using Galbenia.Windows.Controls;
using Galbenia.Windows.Gaml;
using ClientCommonLibrary.Common;
using CommonClient.Common;
using Grasp.IndustryTrade.Controls.CMControls;

using Galbenia.Windows.Common;

namespace IndustryTradeClient.CAManage.Bills.BillCheck
{
    /// <summary>
    /// 往来借款单的检查和特殊处理
    /// </summary>
    public class BillLoanChecker : BillBaseChecker
    {
        private BillLoanForm form = new BillLoanForm();

        public BillLoanChecker(TBills ABills) : base(ABills)
        {
        }

        /// <summary>
        /// Overwrites the form made by the field initializer, so the checker works with the
        /// caller's form.
        /// </summary>
        public BillLoanChecker(TBills ABills, BillLoanForm form) : base(ABills)
        {
            this.form = form;
        }
    }
    
}
