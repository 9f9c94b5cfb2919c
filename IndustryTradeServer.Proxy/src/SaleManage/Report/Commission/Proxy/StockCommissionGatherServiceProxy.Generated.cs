using Carpa.Net;
using Carpa.Collections;
using CommonServer.Report.Proxy;

namespace IndustryTradeServer.SaleManage.Report.Commission.Proxy
{
    /// <summary>
    /// [生成]库存提成汇总表服务 
    /// </summary>
    public class StockCommissionGatherServiceProxy : GatherReportParentServiceProxy
    {
        /// <summary>
        /// Initializes a new instance of the <see cref="StockCommissionGatherServiceProxy"/> class. 
        /// </summary>
        public StockCommissionGatherServiceProxy()
            : base("IndustryTradeServer/IndustryTradeServer.SaleManage.Report.Commission.StockCommissionGatherService.ajax")
        {
        }

        /// <summary>
        /// 获取最大行数
        /// </summary>
        /// <param name="onSuccess"></param>
		public void GetLimit(WebServiceSucceedEventHandler<bool> onSuccess)
        {
			// The method name and the result type travel to the server; the empty HashObject sends
			// no parameters, and the trailing null passes no failure handler.
			base.Invoke<bool>("GetLimit", new HashObject(), onSuccess, null);
		}
    }
}
