using System;
using System.Collections.Generic;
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
using IndustryTradeServer.StockManage.Report.Web;


namespace IndustryTradeServer.StockManage.Report.Proxy
{
	/// <summary>
	/// Client stub for serial number tracking configuration.
	/// </summary>
	public class SerialNumRoamConfigServiceProxy : Carpa.Net.PageServiceProxy
	{
		public SerialNumRoamConfigServiceProxy()
			: base("IndustryTradeServer/IndustryTradeServer.StockManage.Report.SerialNumRoamConfigService.ajax")
		{
		}
		
		/// <summary>
		/// Returns the configuration rows as an untyped IList.
		/// </summary>
		public void GetConfig(Carpa.Net.WebServiceSucceedEventHandler<System.Collections.IList> onSuccess) 
		{
			Invoke<System.Collections.IList>("GetConfig", new Carpa.Collections.HashObject(), onSuccess);
		}
		
		/// <summary>
		/// Sends the whole dataSource list in one call, with no result value.
		/// </summary>
		public void SaveAllConfig(System.Collections.IList dataSource,Carpa.Net.WebServiceSucceedEventHandler onSuccess) 
		{
			Invoke("SaveAllConfig", new Carpa.Collections.HashObject(new String[] { "dataSource"}, new object[] { dataSource}), onSuccess);
		}
	}
}
