/*
 * Declares two callbacks: an internal one returning bool with an out price, and a public one
 * receiving a cost mode and a price.
 */
using Carpa.Collections;
using Galbenia.Windows.Controls;

namespace CommonClient.CostCalculate
{
    internal delegate bool OnGetFIFOZeroCost(int vchtype, double qty, out double price);
    /// <summary>
    /// 成本计算器回调方法
    /// </summary>
    /// <param name="costMode">成本类型</param>
    /// <param name="price">成本价格</param>
    public delegate void OnGetOutPrice(string costMode, double price);
}
