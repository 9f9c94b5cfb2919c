/*
 * Declares only a constructor, so this proxy adds no calls beyond PageServiceProxy and just binds
 * it to the BillSaleManageService path.
 */
using System.Windows;
using System.Windows.Controls;
using Carpa.Collections;
using Carpa.Net;


namespace IndustryTradeServer.SystemInfo.SubPage.Proxy
{
	public class BillSaleManageServiceProxy : Carpa.Net.PageServiceProxy
	{
		public BillSaleManageServiceProxy()
			: base("IndustryTradeServer/IndustryTradeServer.SystemInfo.SubPage.BillSaleManageService.ajax")
		{
		}

	}
}
