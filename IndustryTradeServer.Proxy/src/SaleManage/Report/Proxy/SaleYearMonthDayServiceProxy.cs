/*
 * Adds two argument-free calls to DetailReportParentServiceProxy. Each is available only with a
 * callback and returns a year as a string rather than a number.
 */
using Carpa.Net;
using Carpa.Collections;

namespace IndustryTradeServer.SaleManage.Report.Proxy
{
    /// <summary>
    /// 销售年月日统计报表
    /// </summary>
    public partial class SaleYearMonthDayServiceProxy : CommonServer.Report.Proxy.DetailReportParentServiceProxy
    {
        public SaleYearMonthDayServiceProxy() : base("IndustryTradeServer/IndustryTradeServer.SaleManage.Report.SaleYearMonthDayService.ajax")
        {
        }

        /// <summary>
/// 获取最大年份
/// </summary>
public void GetMaxYear (WebServiceSucceedEventHandler<string> onSuccess)
{
    // An empty HashObject is sent because the call has no parameters. Callers must convert the
    // returned string if they need to compare or add years.
    Invoke<string>("GetMaxYear", new Carpa.Collections.HashObject(), onSuccess, null);
}

/// <summary>
/// 获取获取最小年份
/// </summary>
public void GetMinYear (WebServiceSucceedEventHandler<string> onSuccess)
{
    // Same shape as GetMaxYear above; only the remote method name differs.
    Invoke<string>("GetMinYear", new Carpa.Collections.HashObject(), onSuccess, null);
}    }
}
