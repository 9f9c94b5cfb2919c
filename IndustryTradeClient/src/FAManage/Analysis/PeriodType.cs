namespace IndustryTradeClient.FAManage.Analysis
{
    /// <summary>
    /// 分析项目（条件页 cbbAnalyseItem 的序号，存为 AsItem）：0 月，1 累计（季度），2 年
    /// </summary>
    public enum PeriodType
    {
        Month = 0,
        Accumulat = 1,
        Year = 2
    }
}
