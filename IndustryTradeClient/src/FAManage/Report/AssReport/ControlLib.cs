/*
 * Account display modes as int constants numbered 1 to 3: amount, quantity and amount, and
 * foreign-currency amount.
 */
namespace IndustryTradeClient.FAManage.Report.AssReport
{
    /// <summary>
    /// 账表显示方式（AssReportParenAction.InitialAccountMode 的下拉项的值）
    /// </summary>
    public static class ControlLib
    {
        public static class GridDataType
        {
            /// <summary>金额式</summary>
            public const int Amount = 1;
            /// <summary>数量金额式</summary>
            public const int QtyAmount = 2;
            /// <summary>外币金额式</summary>
            public const int Money = 3;
        }
    }
}
