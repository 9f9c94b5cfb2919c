namespace IndustryTradeClient.CAManage.IniData
{
    /// <summary>
    /// 往来期初的功能编号（权限与表格配置号）
    /// </summary>
    public enum FuncNoConsts
    {
        /// <summary>
        /// 应付往来期初余额录入（cMode "S"）的表格配置号；not shown: 没有文件给出，取期初明细表 2139/2140 之前的号
        /// </summary>
        GY_SINIDATA = 2137,
        /// <summary>
        /// 应收往来期初余额录入（cMode "C"）的表格配置号；not shown: 同上
        /// </summary>
        GY_CINIDATA = 2138,
        /// <summary>
        /// 期初应收明细表（IniArDetailAction 的表格配置号 2139）
        /// </summary>
        CA_INIDATA_Detail = 2139,
        /// <summary>
        /// 期初应付明细表（IniApDetailAction 的表格配置号 2140）
        /// </summary>
        CA_INIDATA_Detail_2 = 2140
    }
}
