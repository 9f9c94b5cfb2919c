using System.ComponentModel.Composition;
using System.Windows;
using Carpa.Data;
using Carpa.Silverlight;
using Carpa.Silverlight.Server;
using Carpa.Data.Persistent;
using System.Windows.Ria.Data;
using System.Windows.Controls;
using Carpa.Utility;
using Carpa.Collections;
using Carpa.Data.Orm;
using Carpa.Data.Orm.Criterion;
using Carpa.Net;
using IndustryTradeServer.SystemInfo.SubPage.Web;


namespace IndustryTradeServer.SystemInfo.SubPage.Proxy
{
	/// <summary>
	/// Only sets the endpoint; every call comes from PageServiceProxy.
	/// </summary>
	public class BillSaleManageServiceProxy : Carpa.Net.PageServiceProxy
	{
		public BillSaleManageServiceProxy()
			: base("IndustryTradeServer/IndustryTradeServer.SystemInfo.SubPage.BillSaleManageService.ajax")
		{
		}

	}
}
