/*
 * Client proxy for the SerialNumRoamConfigService path. One call reads the configuration rows as
 * an IList and the other sends an IList back, and both report only through success handlers.
 */
using System;
using System.Collections.Generic;
using System.Windows;
using System.Windows.Controls;
using Carpa.Collections;
using Carpa.Net;


namespace IndustryTradeServer.StockManage.Report.Proxy
{
	public class SerialNumRoamConfigServiceProxy : Carpa.Net.PageServiceProxy
	{
		public SerialNumRoamConfigServiceProxy()
			: base("IndustryTradeServer/IndustryTradeServer.StockManage.Report.SerialNumRoamConfigService.ajax")
		{
		}
		
		/// <summary>
		/// No arguments are sent, and the rows arrive as an untyped IList.
		/// </summary>
		public void GetConfig(Carpa.Net.WebServiceSucceedEventHandler<System.Collections.IList> onSuccess) 
		{
			Invoke<System.Collections.IList>("GetConfig", new Carpa.Collections.HashObject(), onSuccess);
		}
		
		/// <summary>
		/// The whole list goes as one value under "dataSource", and onSuccess reports completion
		/// without a value.
		/// </summary>
		public void SaveAllConfig(System.Collections.IList dataSource,Carpa.Net.WebServiceSucceedEventHandler onSuccess) 
		{
			Invoke("SaveAllConfig", new Carpa.Collections.HashObject(new String[] { "dataSource"}, new object[] { dataSource}), onSuccess);
		}
	}
}
