namespace IndustryTradeClient.FAManage.Report
{
    /// <summary>
    /// 账表的权限功能号（与 ClassCountAction 对同一报表、同一提示所查的号相同）
    /// </summary>
    public enum LimitKeys
    {
        /// <summary>明细分类账</summary>
        DetailTypeReportList = 1222,
        /// <summary>科目职员账</summary>
        EmployeeReport = 1575,
        /// <summary>科目部门账</summary>
        DepartmentReport = 1580,
        /// <summary>科目客户账</summary>
        CustomerReport = 1585,
        /// <summary>科目供应商账</summary>
        VendorReport = 1590,
        /// <summary>科目项目账</summary>
        MtypeReport = 1595
    }
}
