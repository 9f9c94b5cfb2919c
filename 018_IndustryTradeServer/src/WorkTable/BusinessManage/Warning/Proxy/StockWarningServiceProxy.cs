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
using IndustryTradeServer.WorkTable.BusinessManage.Warning.Web;


namespace IndustryTradeServer.WorkTable.BusinessManage.Warning.Proxy
{
	/// <summary>
	/// Only sets the endpoint; calls come from BaseWarningParentServiceProxy.
	/// </summary>
	public class StockWarningServiceProxy : BaseWarningParentServiceProxy
	{
		public StockWarningServiceProxy()
			: base("IndustryTradeServer/IndustryTradeServer.WorkTable.BusinessManage.Warning.StockWarningService.ajax")
		{
		}

	}
}
