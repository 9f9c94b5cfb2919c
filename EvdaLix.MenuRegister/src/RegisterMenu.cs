/*
 * Rebuilds the menu registry: Register first calls MenuFunc.ClearMenu, then calls each module's
 * register method in a fixed order, ending with HelpMenuRegister.
 */
using CommonClient.Common;

namespace EvdaLix.MenuRegister
{
    public static class RegisterMenu
    {
        public static void Register()
        {
            // ClearMenu must stay first; moving it below a module call would run it after that
            // module has already registered.
            MenuFunc.ClearMenu();
            BasicInfo.BaseInfoMenuRegister.Register();
            BuyManage.BuyManageMenuRegister.Register();
            CAManage.CAManageMenuRegister.Register();
            FAManage.FAManageMenuRegister.Register();
            GeneralManage.GeneralManageMenuRegister.Register();
            PAManage.PAManageMenuRegister.Register();
            ReportManage.ReportManageMenuRegister.Register();
            SaleManage.SaleManageMenuRegister.Register();
            StockManage.StockManageMenuRegister.Register();
            SysMaintainManage.SysMaintainManageMenuRegister.Register();
            WAManage.WAManageMenuRegister.Register();
            WorkTable.WorkTableMenuRegister.Register();
            HelpMenuRegister.Register();
        }
    }
}
