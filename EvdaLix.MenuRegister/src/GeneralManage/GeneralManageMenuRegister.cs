/*
 * Registers the cashier module's fifteen menu captions by calling MenuFunc.RegistorMenu once per
 * caption with its menu class type, in a fixed sequence and with no state kept here.
 */
using CommonClient.Common;

namespace EvdaLix.MenuRegister.GeneralManage
{
    public static class GeneralManageMenuRegister
    {
        public static void Register()
        {
            MenuFunc.RegistorMenu("设置启用期间", typeof(CashPeriodSetMenu));
            MenuFunc.RegistorMenu("现金期初录入", typeof(BeginCashSetMenu));
            MenuFunc.RegistorMenu("银行期初录入", typeof(SavingSetMenu));
            // 出纳启用 maps to UnlockRPMenu and 出纳反启用 to LockRPMenu, so the enabling entry uses the
            // Unlock class and the reversal uses the Lock class.
            MenuFunc.RegistorMenu("出纳启用", typeof(UnlockRPMenu));
            MenuFunc.RegistorMenu("出纳反启用", typeof(LockRPMenu));
            // The two journal entries each open their own condition dialog before the report.
            MenuFunc.RegistorMenu("银行流水账", typeof(BankWaterAccountMenu));
            MenuFunc.RegistorMenu("现金流水账", typeof(CashWaterAccountMenu));
            MenuFunc.RegistorMenu("出纳轧账", typeof(RPSettleMenu));
            MenuFunc.RegistorMenu("出纳反轧账", typeof(RPUnSettleMenu));
            MenuFunc.RegistorMenu("支票管理", typeof(CheckManageMenu));
            MenuFunc.RegistorMenu("银行票据管理", typeof(BankBillManageMenu));
            MenuFunc.RegistorMenu("银行对账单", typeof(BankDuiZhangBillMenu));
            MenuFunc.RegistorMenu("银行对账", typeof(BankCheckMenu));
            MenuFunc.RegistorMenu("余额调节表", typeof(BalanceAdjustReportMenu));
            MenuFunc.RegistorMenu("会计对账", typeof(AccountantCheckMenu));
        }
    }
}
