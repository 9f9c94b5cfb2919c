namespace IndustryTradeClient.StockManage.Bills
{
    /// <summary>
    /// Mark that a production check (BillBuildSplitAction.TProduceChecker) gives its result.
    /// </summary>
    public enum TResultMark
    {
        mrTrue
    }
}
