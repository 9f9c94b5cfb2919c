namespace IndustryTradeClient
{
    /// <summary>
    /// 本程序集页面的路径前缀：PageManager 按“IndustryTrade/模块/…/名称.gaml”在 IndustryTradeClient 中找页面
    /// （ClientCommonLibrary GlobalStaticParams 的单据页面、CommonClient 的报表页面都这样写）。IndustryTradeClient 下各模块的文件都看得到它
    /// </summary>
    public static class AppName
    {
        public const string IndustryTrade = "IndustryTrade";
    }
}
