/*
 * Client proxy that points the gather-report base proxy at the sell bill gather service; GetLimit
 * sends an empty argument set and passes a bool to its callback.
 */
using System.Windows;
using Carpa.Collections;
using Carpa.Net;

namespace IndustryTradeServer.SaleManage.Report.Proxy{
	public class SellBillGatherServiceProxy : CommonServer.Report.Proxy.GatherReportParentServiceProxy{
	
		public SellBillGatherServiceProxy() : base("IndustryTradeServer/IndustryTradeServer.SaleManage.Report.SellBillGatherService.ajax"){
			
		}
		public virtual void GetLimit(WebServiceSucceedEventHandler<bool> onSuccess){
			this.Invoke<bool>("GetLimit",new HashObject(),onSuccess);
		}
	}
	
	
}
