using Carpa.Collections;
using Carpa.Net;
using CommonServer.Report.Proxy;

namespace IndustryTradeServer.StockManage.Report.Proxy
{
	/// <summary>
	/// 生产日期库存成本分布表  
	/// </summary>
    public class ProductDistributeServiceProxy : DetailReportParentServiceProxy
	{
        /// <summary>
        /// 构造函数
        /// </summary>
		public ProductDistributeServiceProxy()
            : base("IndustryTradeServer/IndustryTradeServer.StockManage.Report.ProductDistributeService.ajax")
		{ }

		
	}
}
