/*
 * Report proxy that declares nothing but a constructor handing a fixed service path to
 * DetailReportParentServiceProxy, so every call on it is inherited from that base.
 */
namespace IndustryTradeServer.StockManage.Report.Proxy
{
    using CommonServer.Report.Proxy;
    using System.Windows;
    using System.Windows.Controls;
    using Carpa.Collections;
    using Carpa.Net;

    /// <summary>
    /// 类名：IniGoodsStocksComDetailServiceProxy
    /// 描述：期初库存余额表结构明细表控制层
    /// </summary>
    public class IniGoodsStocksComDetailServiceProxy : DetailReportParentServiceProxy
    {
        public IniGoodsStocksComDetailServiceProxy() : base("IndustryTradeServer/IndustryTradeServer.StockManage.Report.IniGoodsStocksComDetailService.ajax")
        {
        }
    }
}
