/*
 * Defines five proxies on separate service paths, three of which add nothing to their base
 * classes. UserDefineFormulaServiceProxy sends a formula string and receives a string back.
 * GoodsStockFactDetailConfigServiceProxy pairs a list-returning GetConfig with SaveAllConfig,
 * which sends a whole list back and reports no value; both use callbacks only.
 */
using System.Collections;
using Carpa.Net;
using Carpa.Collections;

namespace IndustryTradeServer.StockManage.Report.Proxy
{
    public partial class UserDefineFormulaServiceProxy : PageServiceProxy
    {
        public UserDefineFormulaServiceProxy() : base("IndustryTradeServer/IndustryTradeServer.StockManage.Report.UserDefineFormulaService.ajax")
        {
        }

        /// <summary>
/// 转换计算公式为服务器可执行的SQL语句
/// </summary>
/// <param name="txtString">计算公式</param>
public void TransFormula (string txtString, WebServiceSucceedEventHandler<string> onSuccess)
{
    // The formula text goes out unchanged under "txtString", and the returned string arrives only
    // through onSuccess.
    Invoke<string>("TransFormula", new Carpa.Collections.HashObject(new string[]{"txtString"}, new object[]{txtString}), onSuccess, null);
}    }

    /// <summary>
    /// 明细账报表
    /// </summary>
    public partial class StockNumberDetailServiceProxy : CommonServer.Report.Proxy.DetailReportParentServiceProxy
    {
        public StockNumberDetailServiceProxy() : base("IndustryTradeServer/IndustryTradeServer.StockManage.Report.StockNumberDetailService.ajax")
        {
        }

    }

    /// <summary>
    /// 批次有效期统计表
    /// </summary>
    public partial class StockBatchNumberQuntityGatherServiceProxy : CommonServer.Report.Proxy.GatherReportParentServiceProxy
    {
        /// <summary>
        /// Derives from GatherReportParentServiceProxy rather than the detail-report base used by
        /// the proxy just above.
        /// </summary>
        public StockBatchNumberQuntityGatherServiceProxy() : base("IndustryTradeServer/IndustryTradeServer.StockManage.Report.StockBatchNumberQuntityGatherService.ajax")
        {
        }

    }

    /// <summary>
    /// 委外材料收发结存表
    /// </summary>
    public partial class IniSubcontractMaterialBalanceServiceProxy : IniGoodsParentServiceProxy
    {
        /// <summary>
        /// Its base class is IniGoodsParentServiceProxy; only the service path is added here.
        /// </summary>
        public IniSubcontractMaterialBalanceServiceProxy() : base("IndustryTradeServer/IndustryTradeServer.StockManage.Report.IniSubcontractMaterialBalanceService.ajax")
        {
        }

    }

    public partial class GoodsStockFactDetailConfigServiceProxy : PageServiceProxy
    {
        public GoodsStockFactDetailConfigServiceProxy() : base("IndustryTradeServer/IndustryTradeServer.StockManage.Report.GoodsStockFactDetailConfigService.ajax")
        {
        }

        /// <summary>
/// 获取配置信息参数
/// </summary>
public void GetConfig (WebServiceSucceedEventHandler<System.Collections.IList> onSuccess)
{
    // GetConfig sends no parameters and yields an IList, the same type SaveAllConfig takes.
    Invoke<System.Collections.IList>("GetConfig", new Carpa.Collections.HashObject(), onSuccess, null);
}

/// <summary>
/// 保存所有配置信息
/// </summary>
public void SaveAllConfig (System.Collections.IList dataSource, WebServiceSucceedEventHandler onSuccess)
{
    // The entire dataSource list is sent in one call under a single key, so all rows go out
    // together rather than one per call.
    Invoke("SaveAllConfig", new Carpa.Collections.HashObject(new string[]{"dataSource"}, new object[]{dataSource}), onSuccess, null);
}    }
}
