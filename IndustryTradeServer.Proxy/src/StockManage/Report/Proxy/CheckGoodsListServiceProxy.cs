/*
 * Proxy for the stock check list report, built on BaseReportServiceProxy. It asks whether a check
 * record was removed elsewhere, deletes check records and asks whether any stock exists. Each of
 * these goes through Invoke with named arguments.
 */
using System;
using Carpa.Collections;
using Carpa.Net;
using CommonServer.Report.Proxy;

namespace IndustryTradeServer.StockManage.Report.Proxy
{
	/// <summary>
	/// 商品盘点查询 的摘要说明
	/// </summary>
	public class CheckGoodsListServiceProxy : BaseReportServiceProxy
	{
		public CheckGoodsListServiceProxy()
			: base("IndustryTradeServer/IndustryTradeServer.StockManage.Report.CheckGoodsListService.ajax")
		{ } 

		
		public void CheckIsDeleteByOthers(int rec,
			WebServiceSucceedEventHandler<bool> onSuccess)
		{
			// Sends the record number under the key "rec", while DeleteCheckRecord below sends it
			// under "nrec"; each key must match its own remote method.
			Invoke<bool>("CheckIsDeleteByOthers",
				new HashObject(new String[] { "rec" }, new Object[] { rec }),
				onSuccess);
		}

		#region DeleteCheckRecord 删除盘点间数记录
		/// <summary>
		/// 删除盘点间数记录
		/// </summary>
		public void DeleteCheckRecord(int nrec,
			WebServiceSucceedEventHandler onSuccess)
		{
			 Invoke("DeleteCheckRecord", new HashObject
					(new String[] { "nrec" }, new Object[] { nrec }),
					onSuccess);
		}

		public void DeleteCheckRecord(int nrec)
		{
			Invoke("DeleteCheckRecord", new HashObject
					(new String[] { "nrec" }, new Object[] { nrec }));
		}
		#endregion

		#region CheckHasStock 判断是否有库存
		public void CheckHasStock(
			WebServiceSucceedEventHandler<bool> onSuccess)
		{
			Invoke<bool>("CheckHasStock",
				new HashObject(), onSuccess);
		}
		/// <summary>
		/// Sends no arguments and returns the bool directly instead of passing it to a handler.
		/// </summary>
		public bool CheckHasStock()
		{
			return Invoke<bool>("CheckHasStock",
				new HashObject());
		}
		#endregion


	
	}
}
