namespace IndustryTradeClient.FAManage.Report
{
    // 科目汇总条件的取值。数值由调用处推得（第一次提交没有给出）：条件页把下拉框的 SelectedIndex 直接存为
    // Logic/DebitCond/LendCond，并在切换时复位到第 0 项（AND、等于）；LimitType 存的是“科目限定”是否选中
    // （false 即 0 为凭证类别）；VoucherType 不限定时存 0（全部）；RangeType 缺省为凭证号（0），日期为 1。

    /// <summary>
    /// 限定方式
    /// </summary>
    public enum SubjectCondition
    {
        VoucherType = 0,
        Subject = 1
    }

    public static class SubjectGatherCond
    {
        /// <summary>
        /// 凭证类别
        /// </summary>
        public enum VouType
        {
            All = 0
        }
    }

    /// <summary>
    /// 借贷方科目条件之间的逻辑关系
    /// </summary>
    public enum Logic
    {
        AND = 0,
        OR = 1
    }

    /// <summary>
    /// 科目条件的比较方式
    /// </summary>
    public enum CompareType
    {
        Equal = 0
    }

    /// <summary>
    /// 范围类型
    /// </summary>
    public enum RangeType
    {
        VoucherNo = 0,
        Date = 1
    }
}
