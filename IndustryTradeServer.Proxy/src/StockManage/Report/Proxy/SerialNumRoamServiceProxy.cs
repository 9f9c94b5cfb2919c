/*
 * Declares only a constructor that passes a fixed service path to DetailReportParentServiceProxy;
 * every operation on this proxy is inherited from that base.
 */
namespace IndustryTradeServer.StockManage.Report.Proxy
{
    using CommonServer.Report.Proxy;
    using System.Windows;
    using System.Windows.Controls;
    using Carpa.Collections;
    using Carpa.Net;

    /// <summary>
    /// 类名：SerialNumRoamServiceProxy
    /// 描述：序列号漫游表控制层。
    /// </summary>
    public class SerialNumRoamServiceProxy : DetailReportParentServiceProxy
    {
        public SerialNumRoamServiceProxy() : base("IndustryTradeServer/IndustryTradeServer.StockManage.Report.SerialNumRoamService.ajax")
        {
        }
    }
}
