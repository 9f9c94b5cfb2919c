/*
 * Registers the accounting module's menu entries by calling MenuFunc.RegistorMenu once per entry,
 * each time pairing a caption string with a menu class type. The calls run one after another
 * inside a single static method and keep no state of their own, so whatever the pairs set up is
 * held behind MenuFunc. The captions cover opening data, the voucher cycle from entry through
 * cashier signing, audit, posting and closing, then ledgers, auxiliary ledgers by employee,
 * department, customer, vendor and project, analyses and statements.
 */
using CommonClient.Common;

namespace EvdaLix.MenuRegister.FAManage
{
    /// <summary>
    /// Static class with no fields and Register as its only member, so calling Register twice
    /// simply repeats every call with the same pairs.
    /// </summary>
    public static class FAManageMenuRegister
    {
        /// <summary>
        /// Makes 77 registration calls, and each caption appears only once among them. The trailing
        /// comments only restate the caption, so the string argument is what actually gets passed.
        /// </summary>
        public static void Register()
        {
            MenuFunc.RegistorMenu("期初账务数据", typeof(IniBeginDataMenu));//期初账务数据
            MenuFunc.RegistorMenu("凭证录入", typeof(VoucherMenu));//凭证录入
            MenuFunc.RegistorMenu("常用凭证", typeof(OftenVoucherMenu));//常用凭证
            MenuFunc.RegistorMenu("出纳签字", typeof(CashierMenu));//出纳签字
            MenuFunc.RegistorMenu("审核", typeof(VchCheckMenu));//审核
            // 记账 is bound to RecordationNewMenu, while its reversals further down, 反审核 and 反记账,
            // use RecordationAuditMenu and RecordationAccountMenu. The class names do not mirror
            // the captions, so look entries up here by caption text.
            MenuFunc.RegistorMenu("记账", typeof(RecordationNewMenu));//记账
            MenuFunc.RegistorMenu("期末结账", typeof(CheckOutMenu));//期末结账
            // Period closing and its reversal are separate captions with separate classes,
            // CheckOutMenu and UnCheckOutMenu.
            MenuFunc.RegistorMenu("反结账", typeof(UnCheckOutMenu));//反结账
            MenuFunc.RegistorMenu("序时簿", typeof(TallyBookMenu));//序时簿
            MenuFunc.RegistorMenu("日记账", typeof(EveryDayBookMenu));//日记账
            MenuFunc.RegistorMenu("年度损益统计", typeof(YearFeeMenu));//年度损益统计
            MenuFunc.RegistorMenu("明细分类账", typeof(DetailCountMenu));//明细分类账
            MenuFunc.RegistorMenu("总分类账", typeof(ClassCountMenu));//总分类账
            MenuFunc.RegistorMenu("多栏账", typeof(DlanSonColMenu));//多栏账
            MenuFunc.RegistorMenu("会计期间", typeof(PeriodSetMenu));//会计期间
            MenuFunc.RegistorMenu("凭证查找", typeof(VoucherSearchMenu));
            // The captions 汇兑损益 and 结转损益 are bound to the types HDSY01Menu and JZSYMenu, whose
            // names are used as they stand.
            MenuFunc.RegistorMenu("汇兑损益", typeof(HDSY01Menu));
            MenuFunc.RegistorMenu("结转损益", typeof(JZSYMenu));
            MenuFunc.RegistorMenu("科目余额表", typeof(AtypeBalanceMenu));
            MenuFunc.RegistorMenu("科目汇总表", typeof(SubjectGatherMenu));
            // Three cash-flow setup entries each get their own class; the cash-flow statement
            // itself, 现金流量表, is registered separately with CashFlowStatementMenu.
            MenuFunc.RegistorMenu("现金流量代码设置", typeof(EMoneyStreamTypeMenu));
            MenuFunc.RegistorMenu("现金流量初始数据", typeof(MoneyStreamIniMenu));
            MenuFunc.RegistorMenu("现金流量数据准备", typeof(MoneyStreamReadyMenu));
            MenuFunc.RegistorMenu("凭证自动编号", typeof(AccountSerialNumberMenu));//凭证自动编号
            MenuFunc.RegistorMenu("凭证整理", typeof(AccountCleanUpMenu));//凭证整理
            MenuFunc.RegistorMenu("账表打印", typeof(AtypePrintSelectMenu));
            MenuFunc.RegistorMenu("凭证引入", typeof(ImportVoucherMenu));
            MenuFunc.RegistorMenu("部门损益表", typeof(DepartLossProfitMenu));
            MenuFunc.RegistorMenu("项目损益表", typeof(MtypeLossProfitMenu));
            MenuFunc.RegistorMenu("调汇记录表", typeof(AdjustmengReportMenu));
            // The full-width quotation marks “ ” are characters inside the caption value, not C#
            // string delimiters, so they are part of the text that gets registered.
            MenuFunc.RegistorMenu("“业务-账务”对照表", typeof(BusinessAccountComapareMenu));
            MenuFunc.RegistorMenu("反审核", typeof(RecordationAuditMenu));//反审核
            MenuFunc.RegistorMenu("反记账", typeof(RecordationAccountMenu));//反记账
            // From here through 供应商科目分析 the entries follow one pattern per dimension (employee,
            // department, customer, vendor). Each dimension has five entries: dimension-by-subject
            // ledger, subject-by-dimension ledger, three-column ledger, multi-column ledger and
            // subject analysis.
            MenuFunc.RegistorMenu("职员科目账", typeof(EmployeeAtypeBalanceMenu));//职员科目账
            MenuFunc.RegistorMenu("科目职员账", typeof(AtypeEmployeeBalanceMenu));//科目职员账
            MenuFunc.RegistorMenu("职员三栏账", typeof(EmployeeThreeColBalanceMenu));//职员三栏账
            MenuFunc.RegistorMenu("职员多栏账", typeof(EmployeeMutilColBalanceMenu));//职员多栏账
            MenuFunc.RegistorMenu("职员科目分析", typeof(AtypeEmployeeAnalysisMenu));//职员科目分析
            MenuFunc.RegistorMenu("部门科目账", typeof(DepartmentAtypeBalanceMenu));//部门科目账
            MenuFunc.RegistorMenu("科目部门账", typeof(AtypeDepartmentBalanceMenu));//科目部门账
            MenuFunc.RegistorMenu("部门三栏账", typeof(DepartmentThreeColBalanceMenu));//部门三栏账
            MenuFunc.RegistorMenu("部门多栏账", typeof(DepartmentMutilColBalanceMenu));//部门多栏账
            MenuFunc.RegistorMenu("部门科目分析", typeof(AtypeDepartmentAnalysisMenu));//部门科目分析
            MenuFunc.RegistorMenu("客户科目账", typeof(CustomerAtypeBalanceMenu));//客户科目账
            MenuFunc.RegistorMenu("科目客户账", typeof(AtypeCustomerBalanceMenu));//科目客户账
            MenuFunc.RegistorMenu("客户三栏账", typeof(CustomerThreeColBalanceMenu));//客户三栏账
            MenuFunc.RegistorMenu("客户多栏账", typeof(CustomerMutilColBalanceMenu));//客户多栏账
            MenuFunc.RegistorMenu("客户科目分析", typeof(AtypeCustomerAnalysisMenu));//客户科目分析
            MenuFunc.RegistorMenu("供应商科目账", typeof(VendorAtypeBalanceMenu));//供应商科目账
            MenuFunc.RegistorMenu("科目供应商账", typeof(AtypeVendorBalanceMenu));//科目供应商账
            MenuFunc.RegistorMenu("供应商三栏账", typeof(VendorThreeColBalanceMenu));//供应商三栏账
            MenuFunc.RegistorMenu("供应商多栏账", typeof(VendorMutilColBalanceMenu));//供应商多栏账
            MenuFunc.RegistorMenu("供应商科目分析", typeof(AtypeVendorAnalysisMenu));//供应商科目分析
            MenuFunc.RegistorMenu("项目科目账", typeof(MtypeAtypeBalanceMenu));//项目科目账
            MenuFunc.RegistorMenu("科目项目账", typeof(AtypeMtypeBalanceMenu));//科目项目账
            MenuFunc.RegistorMenu("项目三栏账", typeof(MtypeThreeColBalanceMenu));//项目三栏账
            MenuFunc.RegistorMenu("项目多栏账", typeof(MtypeMutilColBalanceMenu));//项目多栏账
            // Unlike the four dimensions above, the project subject analysis is bound to
            // AtypeItemAnalysisMenu rather than a name built from Atype and Mtype.
            MenuFunc.RegistorMenu("项目科目分析", typeof(AtypeItemAnalysisMenu));//项目科目分析
            MenuFunc.RegistorMenu("项目职员账", typeof(MtypeEmployeeAccountMenu));//项目职员账
            MenuFunc.RegistorMenu("项目部门账", typeof(MtypeDepartmentAccountMenu));//项目部门账
            MenuFunc.RegistorMenu("项目客户账", typeof(MtypeCustomerAccountMenu));//项目客户账
            MenuFunc.RegistorMenu("项目供应商账", typeof(MtypeVendorAccountMenu));//项目供应商账
            // These eight analyses come in mirrored pairs, e.g. 职员项目分析 → EmployeeMtypeAnalysisMenu
            // and 项目职员分析 → MtypeEmployeeAnalysisMenu. The word order in the caption decides which
            // class is used.
            MenuFunc.RegistorMenu("职员项目分析", typeof(EmployeeMtypeAnalysisMenu));//职员项目分析
            MenuFunc.RegistorMenu("项目职员分析", typeof(MtypeEmployeeAnalysisMenu));//项目职员分析
            MenuFunc.RegistorMenu("部门项目分析", typeof(DepartmentMtypeAnalysisMenu));//部门项目分析
            MenuFunc.RegistorMenu("项目部门分析", typeof(MtypeDepartmentAnalysisMenu));//项目部门分析
            MenuFunc.RegistorMenu("客户项目分析", typeof(CustomerMtypeAnalysisMenu));//客户项目分析
            MenuFunc.RegistorMenu("项目客户分析", typeof(MtypeCustomerAnalysisMenu));//项目客户分析
            MenuFunc.RegistorMenu("供应商项目分析", typeof(VendorMtypeAnalysisMenu));//供应商项目分析
            MenuFunc.RegistorMenu("项目供应商分析", typeof(MtypeVendorAnalysisMenu));//项目供应商分析
            MenuFunc.RegistorMenu("利润表结构分析", typeof(AnalysebyProfitMenu));//利润表结构分析
            MenuFunc.RegistorMenu("资产负债表结构分析", typeof(AnalysebyAssMenu));//资产负债表结构分析
            MenuFunc.RegistorMenu("财务指标分析", typeof(FinancialIndexAnalysisMenu));//财务指标分析
            // The statements and the user-defined report close the list, each with its own class.
            MenuFunc.RegistorMenu("资产负债表", typeof(BalanceSheetStatementMenu));//资产负债表
            MenuFunc.RegistorMenu("利润表", typeof(ProfitStatementMenu));//利润表
            MenuFunc.RegistorMenu("现金流量表", typeof(CashFlowStatementMenu));//现金流量表
            MenuFunc.RegistorMenu("自定义报表", typeof(UserStatementMenu));//自定义报表
        }
    }
}
