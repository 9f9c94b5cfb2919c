namespace CommonClient.Selector
{
    /// <summary>
    /// 自由数据项的基础资料类型（P_XIWA_GetFreeDomSelect/P_XIWA_GetCustomBaseSelect 返回的 basictype）。
    /// The numbers are the keys of FreeDomBaseSelecor's page table: -1 用户自定义, 1 PSelector,
    /// 3/4 BSelector (BC/BS), 36/37 Custom3/Custom4Selector; BasicEnd follows the last fixed
    /// picker there (38 TISelector): a type from it on has its page named by the server.
    /// </summary>
    public enum Basic
    {
        UserDefined = -1,
        P = 1,
        BC = 3,
        BS = 4,
        C3Type = 36,
        C4Type = 37,
        BasicEnd = 39
    }

    /// <summary>
    /// 功能号（权限号）
    /// </summary>
    public enum FuncID
    {
        /// <summary>
        /// 存货 (1023, the number TopManage and baseintf give 存货)
        /// </summary>
        StockInfo = 1023
    }

    /// <summary>
    /// 选择器菜单文字 (the text the other grids' popup menus give the same item)
    /// </summary>
    public static class TXTextControl
    {
        public const string delrow = "删除一行";
    }
}
