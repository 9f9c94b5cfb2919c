namespace IndustryTradeClient.BasicInfo.BusinessManage
{
    /// <summary>
    /// 导出类型
    /// </summary>
    public enum ExportType
    {
        //全部页
        All = 0,

        //只当前页
        Current = 1,

        /// <summary>
        /// Format and None have no comment of their own; only the values 0 to 3 are defined.
        /// </summary>
        Format = 2,

        None = 3
    }
}
