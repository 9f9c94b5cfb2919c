/*
 * Concrete proxy that declares nothing but a constructor, which hands a fixed service path to
 * IniGoodsParentServiceProxy so that the inherited CreateTreeNode can be called on it.
 */
namespace IndustryTradeServer.StockManage.Report.Proxy
{
    using CommonServer.Report.Proxy;
    using System.Windows;
    using System.Windows.Controls;
    using Carpa.Collections;
    using Carpa.Net;

    /// <summary>
    /// 类名：IniGoodsStocksFactGroupServiceProxy
    /// 描述：期初库存余额表控制层
    /// </summary>
    public class IniGoodsStocksFactGroupServiceProxy : IniGoodsParentServiceProxy
    {
        public IniGoodsStocksFactGroupServiceProxy() : base("IndustryTradeServer/IndustryTradeServer.StockManage.Report.IniGoodsStocksFactGroupService.ajax")
        {
        }
    }
}
