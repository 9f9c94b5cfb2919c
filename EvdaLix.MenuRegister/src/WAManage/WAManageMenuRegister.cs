/*
 * Registers the wage module menu entries by pairing each caption with a handling Type through
 * MenuFunc.RegistorMenu. The entries cover work-ticket reports, salary items, tax and piece-rate
 * settings, piece-rate entry, payment, allocation, wage reports, payslip printing, bank export and
 * process statistics.
 */
using CommonClient.Common;

namespace EvdaLix.MenuRegister.WAManage
{
    public static class WAManageMenuRegister
    {
        /// <summary>
        /// Keeps no state and makes twenty RegistorMenu calls in a fixed order, so calling it again
        /// repeats every pair.
        /// </summary>
        public static void Register()
        {
            //设置菜单................................................

            //工票工资汇总表
            MenuFunc.RegistorMenu("工票工资汇总表", typeof(GZWorkTicketGatherListMenu));

            // Registers the work-ticket wage detail table next to its summary table.
            MenuFunc.RegistorMenu("工票工资明细表", typeof(GZWorkTicketDetailMenu));

            //工资项目设置
            MenuFunc.RegistorMenu("工资项目", typeof(GZSalaryItemMenu));

            //工资个人所得税设置
            MenuFunc.RegistorMenu("个人所得税设置", typeof(GZTaxSetMenu));

            //工资计件工资模板设置
            MenuFunc.RegistorMenu("计件工资模板", typeof(GZPieceWorkTemplateMenu));

            //计件工资录入
            MenuFunc.RegistorMenu("计件工资", typeof(AddGZPieceWorkMenu));

            // Registers the wage payment detail table under its caption. Its menu runs the
            // initial-closing check before loading, as the piece-rate entry and cost allocation
            // menus do.
            MenuFunc.RegistorMenu("工资发放明细表", typeof(GZInputPayDetailMenu));

            //工资分配设置
            MenuFunc.RegistorMenu("分配设置", typeof(GZPayAllotSetupMenu));

            //工资费用分配
            MenuFunc.RegistorMenu("工资费用分配", typeof(GZPayAllotMenu));

            //发放工资
            MenuFunc.RegistorMenu("支付工资", typeof(GZPayMenu));

            //工资发放表
            MenuFunc.RegistorMenu("工资发放表", typeof(GZEmployeePayListMenu));

            //职员工资报表
            MenuFunc.RegistorMenu("职员工资报表", typeof(GZEmployeePayReportMenu));

            //打印工资条
            MenuFunc.RegistorMenu("打印工资条", typeof(GZPrintPayBarMenu));

            //部门工资结构分析表
            MenuFunc.RegistorMenu("部门工资结构分析", typeof(GZDepartmentPayStructMenu));

            //部门工资项目分析表
            MenuFunc.RegistorMenu("部门工资项目分析", typeof(GZDepartmentPayItemMenu));

            //员工各月工资构成表
            MenuFunc.RegistorMenu("员工各月工资构成分析", typeof(GZEmployeMonthPayStructMenu));

            //各部门月工资构成表
            MenuFunc.RegistorMenu("部门各月工资构成分析", typeof(GZDepartmentMonthPayStructMenu));

            //银行代发数据导出设置
            MenuFunc.RegistorMenu("银行代发数据导出", typeof(GZExportBankMenu));

            //工序统计表
            MenuFunc.RegistorMenu("工序统计表", typeof(GZWorkProcessDetailMenu));

            //计件工资查询
            MenuFunc.RegistorMenu("计件工资查询", typeof(GZPieceWorkQueryMenu));
        }
    }
}
