using Carpa.Net;
using Carpa.Collections;
using CommonServer.Report.Proxy;

namespace IndustryTradeServer.SaleManage.Report.Proxy
{
    /// <summary>
    /// [生成]销售明细表基类服务
    /// </summary>
    public abstract class SaleDetailBaseServiceProxy : DetailReportParentServiceProxy
    {
        /// <summary>
        /// Initializes a new instance of the <see cref="SaleDetailBaseServiceProxy"/> class. 
        /// </summary>
        protected SaleDetailBaseServiceProxy(string servicePath)
            : base(servicePath)
        {
        }
    }
}
