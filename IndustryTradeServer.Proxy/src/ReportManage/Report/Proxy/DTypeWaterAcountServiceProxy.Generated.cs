using Carpa.Net;
using Carpa.Collections;
using CommonServer.Report.Proxy;

namespace IndustryTradeServer.ReportManage.Report.Proxy
{
    /// <summary>
    /// [生成]部门往来流水账服务
    /// </summary>
    public class DTypeWaterAcountServiceProxy : WaterAcountBaseServiceProxy
    {
        /// <summary>
        /// Initializes a new instance of the <see cref="DTypeWaterAcountServiceProxy"/> class. 
        /// </summary>
        public DTypeWaterAcountServiceProxy()
            : base("IndustryTradeServer/IndustryTradeServer.ReportManage.Report.DTypeWaterAcountService.ajax")
        {
        }
    }
}
