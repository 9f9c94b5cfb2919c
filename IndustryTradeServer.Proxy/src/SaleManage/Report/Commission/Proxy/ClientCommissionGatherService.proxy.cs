/*
 * Client proxy that points the gather-report base proxy at the client commission gather service
 * and adds GetLimit, which sends no arguments and passes a bool result to the callback.
 */
using System.Windows;
using Carpa.Collections;
using Carpa.Net;

namespace IndustryTradeServer.SaleManage.Report.Commission.Proxy{
	public class ClientCommissionGatherServiceProxy : CommonServer.Report.Proxy.GatherReportParentServiceProxy{
	
		public ClientCommissionGatherServiceProxy() : base("IndustryTradeServer/IndustryTradeServer.SaleManage.Report.Commission.ClientCommissionGatherService.ajax"){
			
		}
		public virtual void GetLimit(WebServiceSucceedEventHandler<bool> onSuccess){
			this.Invoke<bool>("GetLimit",new HashObject(),onSuccess);
		}
	}
	
	
}
