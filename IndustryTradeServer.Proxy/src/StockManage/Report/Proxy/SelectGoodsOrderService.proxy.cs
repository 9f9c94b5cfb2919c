/*
 * Client proxy built on the generic page proxy, not a report base, pointing at the select goods
 * order service; GetList sends one ptypeid key and delivers an IList through its callback.
 */
using System;
using System.Collections;
using System.Collections.Generic;
using System.Windows;
using Carpa.Collections;
using Carpa.Net;

namespace IndustryTradeServer.StockManage.Report.Proxy{
	public class SelectGoodsOrderServiceProxy : PageServiceProxy{
	
		public SelectGoodsOrderServiceProxy() : base("IndustryTradeServer/IndustryTradeServer.StockManage.Report.SelectGoodsOrderService.ajax"){
			
		}
		public virtual void GetList(String ptypeid,WebServiceSucceedEventHandler<System.Collections.IList> onSuccess){
			this.Invoke<System.Collections.IList>("GetList",new HashObject(new string[]{"ptypeid"},new object[]{ptypeid}),onSuccess);
		}
	}
	
	
}
