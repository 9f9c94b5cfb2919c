/*
 * Client proxy that only binds the generic page proxy to the select group service address.
 */
using System.Windows;
using Carpa.Collections;
using Carpa.Net;

namespace IndustryTradeServer.SysMaintainManage.BusinessManage.Proxy{
	public class SelectGroupServiceProxy : PageServiceProxy{
	
		public SelectGroupServiceProxy() : base("IndustryTradeServer/IndustryTradeServer.SysMaintainManage.BusinessManage.SelectGroupService.ajax"){
			
		}
	}
	
	
}
