/*
 * Registers the report-management menus. Each Register call pairs a menu caption with the IMenu
 * type used for it. The calls run one after another in a single static method and share no state.
 */
namespace EvdaLix.MenuRegister.ReportManage {
    using CommonClient.Common;

    /// <summary>
    /// 报表管理的菜单注册类。
    /// </summary>
    public static class ReportManageMenuRegister {

        /// <summary>
        /// 将报表管理模块的菜单类型注册到菜单管理器里。
        /// </summary>
        public static void Register() {
            // 采销管理动态报表[OnlyStart]
            MenuFunc.RegistorMenu("草稿查询", typeof(DraftQueryMenu));

            // The captions from here down to the cash-book entries cover business detail, opening
            // bills, bill search, bill statistics, audit queries and invoicing queries.
            MenuFunc.RegistorMenu("业务明细查询", typeof(BuyAndSaleDetailMenu));

            MenuFunc.RegistorMenu("期初单据查询", typeof(IniBillsSearchMenu));

            MenuFunc.RegistorMenu("单据查找", typeof(QryDraftDlyMenu));

            MenuFunc.RegistorMenu("单据统计", typeof(GatherBillTypeMenu));

            MenuFunc.RegistorMenu("单据审核查询", typeof(MulAuditQueryMenu));

            MenuFunc.RegistorMenu("开票查询", typeof(BillQueryMenu));

            MenuFunc.RegistorMenu("单据开票情况查询", typeof(BillCircsQueryMenu));

            // Cash-book ("流水账") menus follow, one each for a time range, customers, suppliers,
            // departments, warehouses and employees.
            MenuFunc.RegistorMenu("时间段流水账", typeof(TimingWaterAccountMenu));

            MenuFunc.RegistorMenu("客户流水账", typeof(CtypeWaterAccountMenu));

            MenuFunc.RegistorMenu("供应商流水账", typeof(BtypeWaterAccountMenu));

            MenuFunc.RegistorMenu("部门流水账", typeof(DtypeWaterAccountMenu));

            MenuFunc.RegistorMenu("仓库流水账", typeof(KtypeWaterAccountMenu));

            MenuFunc.RegistorMenu("职员流水账", typeof(EmployeeWaterAccountMenu));

            // The last entry registers the stock invoicing query.
            MenuFunc.RegistorMenu("存货开票查询", typeof(InvoicePtypeMenu));
        }
    }
}
