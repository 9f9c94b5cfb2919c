/*
 * Abstract base for the stock-number bill lookup proxies; it adds no members and only forwards the
 * path chosen by a subclass to PageServiceProxy.
 */
using Carpa.Net;

namespace CommonServer.Bills.BillByStockNumberSelecor.Proxy
{
    #region BaseServiceProxy
    /// <summary>
    /// service协议基类
    /// </summary>
    public abstract class BaseBillByStockNumberServiceProxy : PageServiceProxy
    {
        #region 构造方法
        protected BaseBillByStockNumberServiceProxy(string servicePath) : base(servicePath)
        {
        }
        #endregion
    }
    #endregion
}
