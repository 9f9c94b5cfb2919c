namespace CommonClient.Selector
{
    /// <summary>
    /// One price row picked in SelectPriceSCAction; every field is kept as the row's text.
    /// </summary>
    public class SelectPriceInfo
    {
        public string jobnumber;
        public string outfactorydate;
        public string qty;
        public string price;
        public string total;
        public string goodsorder;
    }
}
