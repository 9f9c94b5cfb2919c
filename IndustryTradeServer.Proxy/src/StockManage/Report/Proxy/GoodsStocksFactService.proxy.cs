/*
 * Client proxy that binds the gather-report base proxy to the goods stocks fact service and offers
 * CurrJxcPeriodToStartDate in two forms: a callback overload and one that returns the string
 * directly.
 */
using System;
using System.Windows;
using Carpa.Collections;
using Carpa.Net;

namespace IndustryTradeServer.StockManage.Report.Proxy{
	public class GoodsStocksFactServiceProxy : CommonServer.Report.Proxy.GatherReportParentServiceProxy{
	
		public GoodsStocksFactServiceProxy() : base("IndustryTradeServer/IndustryTradeServer.StockManage.Report.GoodsStocksFactService.ajax"){
			
		}
		public virtual void CurrJxcPeriodToStartDate(WebServiceSucceedEventHandler<String> onSuccess){
			this.Invoke<String>("CurrJxcPeriodToStartDate",new HashObject(),onSuccess);
		}
		
		public virtual string CurrJxcPeriodToStartDate(){
			return this.Invoke<String>("CurrJxcPeriodToStartDate",new HashObject());
		}
	}
	
	
}
