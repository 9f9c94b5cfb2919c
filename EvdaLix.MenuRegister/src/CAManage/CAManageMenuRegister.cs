/*
 * Registers the accounts receivable and payable menus by calling MenuFunc.RegistorMenu once per
 * Chinese caption, pairing each caption with one IMenu type. The calls are grouped in three
 * blocks. The first covers settlement, payment, transfer, write-off, loan and expense bills. The
 * second covers receivable and payable settlement queries by bill or by inventory item. The third
 * covers dealing, aging, overdue, loan and opening-balance reports. Register only pairs captions
 * with types and opens nothing itself.
 */
using CommonClient.Common;

namespace EvdaLix.MenuRegister.CAManage
{
    /// <summary>
    /// 往来账款单据菜单注册
    /// </summary>
    public static class CAManageMenuRegister
    {
        /// <summary>
        /// 往来账款单据菜单注册
        /// </summary>
        public static void Register()
        {
            // Bill menus: opening unsettled, other payments and receipts, receipts, payments, bank
            // deposits and withdrawals, write-off, loans and expense claims.
            MenuFunc.RegistorMenu("期初未结算单", typeof(BillIniSettleMenu));
            MenuFunc.RegistorMenu("其他付款业务", typeof(BillOtherPayMentMenu));
            MenuFunc.RegistorMenu("收款单", typeof(BillGatheringMenu));
            MenuFunc.RegistorMenu("付款单", typeof(BillPayMentMenu));
            MenuFunc.RegistorMenu("银行存取款", typeof(BillMoneyChangeMenu));
            MenuFunc.RegistorMenu("往来核销单", typeof(BillWlhxMenu));
            MenuFunc.RegistorMenu("其他收款业务", typeof(BillOtherGatheringMenu));
            MenuFunc.RegistorMenu("借款单", typeof(BillLoanMenu));
            MenuFunc.RegistorMenu("费用报销单", typeof(BillExpenseWipeOutMenu));

            // Settlement queries come in pairs: receivable ones use Ctype types and payable ones
            // use Stype types, with one by bill and one by inventory item for each side.
            MenuFunc.RegistorMenu("应收按单结算查询", typeof(CtypeBillBalanceQueryMenu));
            MenuFunc.RegistorMenu("应收按存货结算查询", typeof(CtypeBillBalanceQueryPtypeMenu));
            MenuFunc.RegistorMenu("应付按单结算查询", typeof(StypeBillBalanceQueryMenu));
            MenuFunc.RegistorMenu("应付按存货结算查询", typeof(StypeBillBalanceQueryPtypeMenu));

            // Reports on supplier and customer dealings, receivable and payable aging, overdue
            // receivables and payables, and expense and loan details.
            MenuFunc.RegistorMenu("供应商往来查询", typeof(StypeCSComeAndGoReportMenu));
            MenuFunc.RegistorMenu("客户往来查询", typeof(CtypeCSComeAndGoReportMenu));
            MenuFunc.RegistorMenu("应收账龄分析", typeof(AccountYearAnalysisMenu));
            MenuFunc.RegistorMenu("应付账龄分析", typeof(PayAccYearAnalysisMenu));
            MenuFunc.RegistorMenu("超期应收款", typeof(DelayAccountReceivableMenu));
            MenuFunc.RegistorMenu("超期应付款", typeof(ExtendedAPMenu));
            MenuFunc.RegistorMenu("费用报销明细表", typeof(ExpenseBaoXiaoDetailMenu));
            MenuFunc.RegistorMenu("借款单明细表", typeof(BorrowMoneyDetailMenu));
            MenuFunc.RegistorMenu("职员借款汇总表", typeof(EmployeeBorrowMoneyGatherMenu));
            MenuFunc.RegistorMenu("职员借款明细表", typeof(EmployeeBorrowMoneyDetailMenu));
            // Opening balances and their detail tables are registered as receivable and payable
            // pairs.
            MenuFunc.RegistorMenu("期初应收账款", typeof(CtypeIniArApMenu));
            MenuFunc.RegistorMenu("期初应付账款", typeof(StypeIniArApMenu));
            MenuFunc.RegistorMenu("期初应收明细表", typeof(IniArDetailMenu));
            MenuFunc.RegistorMenu("期初应付明细表", typeof(IniApDetailMenu));
        }
    }
}
