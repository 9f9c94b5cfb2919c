using ClientCommonLibrary.Common;

namespace EvdaLix.MenuRegister
{
    // The modules' menus name the path prefix of IndustryTradeClient's pages under several names; each
    // is the prefix that App registers with PageManager.RegisterPathMap ("IndustryTrade") or, for
    // DownPath.Common, the one of CommonClient ("Common").

    /// <summary>
    /// Page path prefix (FAManage, SysMaintainManage menus).
    /// </summary>
    public static class GlobalInfo
    {
        public const string FrmName = AppUtils.ImportsPrefix;
    }

    /// <summary>
    /// Page path prefix (StockManage menus).
    /// </summary>
    public static class ClientParamComm
    {
        public const string startupPath = AppUtils.ImportsPrefix;
    }

    /// <summary>
    /// Page path prefix (StockManage, WAManage menus).
    /// </summary>
    public static class CommonProduct
    {
        public const string ProductName = AppUtils.ImportsPrefix;
    }

    /// <summary>
    /// Page path prefixes (CAManage, StockManage menus).
    /// </summary>
    public static class DownPath
    {
        public const string IndustryTrade = AppUtils.ImportsPrefix;
        public const string Common = CommonFunc.StandardPath;
    }

    /// <summary>
    /// Page path prefix (BuyManage, WorkTable menus).
    /// </summary>
    public static class Assemblys
    {
        public const string str_IndustryTrade = AppUtils.ImportsPrefix;
    }

    /// <summary>
    /// List mode of TBasicParams.LMode: 0 is every item, as the WorkTable query conditions read it.
    /// </summary>
    public enum eLMode
    {
        All = 0
    }
}
