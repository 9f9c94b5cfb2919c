/*
 * Declares only a constructor, binding the inherited BaseWarningParentServiceProxy members to the
 * StockWarningService path.
 */
using System.Windows;
using System.Windows.Controls;
using Carpa.Collections;
using Carpa.Net;


namespace IndustryTradeServer.WorkTable.BusinessManage.Warning.Proxy
{
	public class StockWarningServiceProxy : BaseWarningParentServiceProxy
	{
		public StockWarningServiceProxy()
			: base("IndustryTradeServer/IndustryTradeServer.WorkTable.BusinessManage.Warning.StockWarningService.ajax")
		{
		}

	}
}
