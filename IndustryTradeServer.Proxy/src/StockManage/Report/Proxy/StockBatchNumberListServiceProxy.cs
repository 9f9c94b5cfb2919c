/*
 * Proxy for the batch number stock report that adds one call, GetPtypeCostMode. That call sends a
 * product id and yields a cost mode string, either through a handler or as a return value.
 */
using System;
using Carpa.Collections;
using Carpa.Net;
using CommonServer.Report.Proxy;

namespace IndustryTradeServer.StockManage.Report.Proxy
{
	/// <summary>
	/// 分批次库存查询 
	/// </summary>
    public class StockBatchNumberListServiceProxy : DetailReportParentServiceProxy
	{
		public StockBatchNumberListServiceProxy()
            : base("IndustryTradeServer/IndustryTradeServer.StockManage.Report.StockBatchNumberListService.ajax")
		{ }

		#region GetPtypeCostMode 取商品计价方式

		/// <summary>
		/// 取商品计价方式
		/// </summary>
		public void GetPtypeCostMode(String ptypeid,WebServiceSucceedEventHandler<String> onSuccess)
		{
			Invoke<String>("GetPtypeCostMode", new HashObject(
				new String[] { "ptypeid" },
				new Object[] { ptypeid }),
				 onSuccess
				 );

		}

		/// <summary>
		/// Returns the string from Invoke directly instead of passing it to a handler.
		/// </summary>
		public String GetPtypeCostMode(String ptypeid)
		{
			return Invoke<String>("GetPtypeCostMode", new HashObject(
				new String[] { "ptypeid" },
				new Object[] { ptypeid })
				 );

		}

        #endregion
	}
}
